/*
 * Makes a sink or hand blower clickable. A click fades the screen, plays the object's sound and
 * freezes player movement for the fade's length: 6 s for the sink and 5 s for the blower. The
 * sink's sound starts 1 s in; the blower's starts at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Yarn.Unity;

public class DinerSink : MonoBehaviour
{

    private float distance;
    private Ray ray; //Creates a ray for the mouse
    private AudioSource AS;

    public bool thisIsBlower;


    void Start()
    {
        AS = GetComponent<AudioSource>();
    }

    void Update()
    {   
        ray = Camera.main.ScreenPointToRay(Input.mousePosition); //The ray changes to the clicked position of the mouse

        // The raycast has no mask or range, so the first collider under the cursor must be this
        // object itself. Clicks are ignored while a fade is running.
        if (Physics.Raycast(ray, out RaycastHit hit) && hit.collider.gameObject == gameObject && Input.GetButtonDown("Fire1") && GameManager.instance.uIManager.inTransition == false)
        {
            if (thisIsBlower == false)
            {
                float time = 6;
                StartCoroutine(GameManager.instance.uIManager.FadeForTime(time));
                StartCoroutine(WaitForWash());
                StartCoroutine(EnablePlayerAfterTime(time));             
            } else
            {
                float time = 5;
                
                StartCoroutine(GameManager.instance.uIManager.FadeForTime(time));
                StartCoroutine(EnablePlayerAfterTime(time));
                AS.Play();
            }

        }  
    }

    /// <summary>
    /// Turns off FirstPersonController for t seconds, matching the fade length passed in.
    /// </summary>
    IEnumerator EnablePlayerAfterTime(float t)
    {
        GameManager.instance.playerFP.GetComponent<FirstPersonController>().enabled = false;
        yield return new WaitForSeconds(t);
        GameManager.instance.playerFP.GetComponent<FirstPersonController>().enabled = true;
    }

    IEnumerator WaitForWash()
    {
        yield return new WaitForSeconds(1);
        AS.Play();
    }
}
