/*
 * When this component's particles hit a non-trigger collider, it logs the object's name and, if
 * the object is the watch tower wood, marks gas on wood.
 */
using UnityEngine;

public class ParticleCollisionChecker : MonoBehaviour
{
    private void OnParticleCollision(GameObject other)
    {
        Collider otherCollider = other.GetComponent<Collider>();

        if (otherCollider != null && !otherCollider.isTrigger)
        {
            Debug.Log(other.gameObject.name);

            if (other == GameManager.instance.watchTowerManager.wood)
            {
                GameManager.instance.watchTowerManager.gasOnWood = true;
            }
        }
    }
}
