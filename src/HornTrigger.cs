/*
 * Plays the horn source when the player-tagged object or the RV enters this trigger and stops it
 * when either leaves.
 */
using UnityEngine;

public class HornTrigger : MonoBehaviour
{
    public AudioSource AS;

    GameObject rv;

    void Start()
    {
        rv = GameManager.instance.rVController.gameObject;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.gameObject == rv)
        {
            AS.Play();
            print("entered");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.gameObject == rv)
        {
            AS.Stop();
            print("left");
        }
    }
}
