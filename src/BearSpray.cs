/*
 * Plays the spray particles and sound while the left mouse button is held with the spray in hand.
 * A press starts the spray only when no conversation, pause or interaction dot is active.
 * Releasing the button or putting the item away stops it. The safety clip object is hidden while
 * spraying and shown again on stop.
 */
using DG.Tweening;
using UnityEngine;

public class BearSpray : MonoBehaviour
{
    public AudioSource sprayAS;
    public bool canThrow = true;
    public ParticleSystem sprayPS;

    float yAtStart;
    public bool spraying;
    public Sequence mySequence;
    public GameObject safteyClip;
    // Start is called before the first frame update
    void Start()
    {
        mySequence = DOTween.Sequence();
    }

    // Update is called once per frame
    void Update()
    {
        // The dot check keeps a click aimed at an interactable from also spraying.
        if (GameManager.instance.itemPickUp.inHandSpray && !GameManager.instance.isConversing && !GameManager.instance.isPaused && !GameManager.instance.uIManager.interactableObjectUI.dot.enabled && !spraying)
        {
            if (Input.GetMouseButtonDown(0))
            {
                yAtStart = transform.localPosition.y;

                StartSpray();

            }
        }

        // Releasing the button stops the spray.
        if (sprayPS.isPlaying && !Input.GetMouseButton(0))
        {
            StopSpray();
        }

        // Putting the spray away mid-spray also stops it.
        if (!GameManager.instance.itemPickUp.inHandSpray && spraying)
        {
            StopSpray();

            if (safteyClip != null)
            {
                safteyClip.SetActive(true);
            }
        }
    }

    void StartSpray()
    {
        spraying = true;

        if (safteyClip != null)
        {
            safteyClip.SetActive(false);
        }

        sprayPS.Play();
        sprayAS.Play();
    }

    void StopSpray()
    {
        sprayPS.Stop();
        sprayAS.Stop();
        canThrow = true;
        spraying = false;

        if (safteyClip != null)
        {
            safteyClip.SetActive(true);
        }
    }
}
