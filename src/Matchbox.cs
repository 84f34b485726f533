/*
 * Controls a matchbox held in hand. A right click slides the inner box open or closed, and a left
 * click while it is open throws a lit match. A 1 second LightWait cooldown keeps matches from
 * being thrown faster than one per second. The Matchbox starts each match's FlameEnd coroutine
 * itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Matchbox : MonoBehaviour
{
    public bool isClosed = true;
    public Transform innerBox;
    public AudioSource matchBoxAS;
    public GameObject matchStickPrefab;
    public Transform spawnPosition;
    public bool inWait;

    private void Update()
    {
        // Input is read only while the matchbox is in hand and no conversation is running.
        if (GameManager.instance.itemPickUp.inHandMatchbox == true && GameManager.instance.isConversing == false)
        {
            if (Input.GetMouseButtonDown(1) && isClosed == true)
            {
                // Tweens the inner box to local Z -0.67 over 0.3 seconds to open it. The else
                // branch tweens it back to 0 to close it.
                innerBox.DOLocalMoveZ(-0.67f, 0.3f);
                isClosed = false;
                matchBoxAS.Play();
            }
            else if (Input.GetMouseButtonDown(1) && isClosed == false)
            {
                innerBox.DOLocalMoveZ(0f, 0.3f);
                isClosed = true;
                matchBoxAS.Play();
            }
            
            // A match needs an open box, no cooldown running, and the interaction dot not shown,
            // so a click meant for an interactable does not spawn a match.
            if (Input.GetMouseButtonDown(0) && !isClosed && !inWait && !GameManager.instance.uIManager.interactableObjectUI.dot.enabled)
            {
                GameObject part = Instantiate(matchStickPrefab);
                part.transform.position = spawnPosition.position;
                part.transform.rotation = spawnPosition.rotation;
                part.GetComponent<MatchStick>().flameAS.Play();
                part.GetComponent<MatchStick>().flameFx.SetActive(true);
                part.transform.parent = null;
                part.AddComponent<Rigidbody>();
                // The push is 150 forward, 50 to the left (right times -50) and 50 up, all
                // relative to the first-person camera.
                part.GetComponent<Rigidbody>().AddForce(GameManager.instance.fpCamera.transform.forward * 150f + GameManager.instance.fpCamera.transform.right * -50 + GameManager.instance.fpCamera.transform.up * 50f);
                StartCoroutine(LightWait());
                // FlameEnd runs on this Matchbox, so it stops if this component's object is
                // deactivated before the match finishes.
                StartCoroutine(part.GetComponent<MatchStick>().FlameEnd());
            }
        }
    }

    public IEnumerator LightWait()
    {
        inWait = true;
        yield return new WaitForSeconds(1f);
        inWait = false;
    }
}
