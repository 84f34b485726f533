/*
 * Plays a front or back collision sound when this trigger touches anything whose name lacks
 * "Trigger", picking the side from the sign of the RV's average RPM. It shows one of two collision
 * subtitles at most once every 20 seconds.
 */
using UnityEngine;

public class RVCollisionCheck : MonoBehaviour
{
    public AudioSource frontCollision;
    public AudioSource backCollision;
    private float collisionSubTimer = -1f;

    private void Update()
    {
        // The timer starts at -1 so that the first collision shows a subtitle; it counts down only
        // while at or above -1, so it settles just below -1.
        if(collisionSubTimer >= -1f)
        {
            collisionSubTimer -= Time.deltaTime;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("Trigger"))
        {
            return;
        }
        else
        {
            // Between -100 and 100 RPM nothing plays.
            if (GameManager.instance.rVController.avgRPM > 100)
            {
                frontCollision.Play();
                CollisionSub();
            }
            else if (GameManager.instance.rVController.avgRPM < -100)
            {
                backCollision.Play();
                CollisionSub();
            }
        }
    }

    public void CollisionSub()
    {
        if (collisionSubTimer < 0f)
        {
            // Integer Random.Range excludes the upper bound, so this is an even choice between 0
            // and 1.
            if (Random.Range(0, 2) == 0)
            {
                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Collision1"));
            }
            else
            {
                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Collision2"));
            }
            collisionSubTimer = 20f;
        }
    }
}
