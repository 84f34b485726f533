using UnityEngine;

/// <summary>
/// Marks the watchtower wood as fuel-soaked when particles from this system hit its solid collider.
/// </summary>
public class ParticleCollisionChecker : MonoBehaviour
{
    private void OnParticleCollision(GameObject other)
    {
        Collider other2 = other.GetComponent<Collider>();

        // Trigger colliders are skipped, so only solid hits count.
        if (other2 != null && !other2.isTrigger)
        {
            Debug.Log(other.gameObject.name);

            if (other == GameManager.instance.watchTowerManager.wood)
            {
                GameManager.instance.watchTowerManager.gasOnWood = true;
            }
        }
    }
}
