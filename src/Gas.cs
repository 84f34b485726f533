using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Gas : MonoBehaviour
{
    public bool isdown;
    public ParticleSystem gasPs;
    public ParticleSystem gasPsWet;

    public AudioSource pourAS;

    void Start()
    {
        StopPS();
    }

    /// <summary>
    /// Pouring works only while the can is held as the current item and no conversation or pause is
    /// active; a pour under way still ends when the button is let go. The click is also ignored
    /// while the interaction dot is shown.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.itemPickUp.inHandGas && (isdown || (!GameManager.instance.isConversing && !GameManager.instance.isPaused)) && GameManager.instance.itemPickUp.currentItem == this.gameObject)
        {
            if (Input.GetMouseButtonDown(0) && !isdown && !GameManager.instance.uIManager.interactableObjectUI.dot.enabled)
            {
                isdown = true;
                TurnDown();
            }

            else if (Input.GetMouseButtonUp(0) && isdown)
            {
                isdown = false;
                TurnUp();
            }
        }

    }

    public void TurnDown()
    {
        // Particles and sound start only when the tilt finishes. If the button was released during
        // the 0.25 s turn, PlayPS sees it up and stays silent.
        transform.DOLocalRotate(new Vector3(0, -79.63f, -45.08f), 0.25f).OnComplete(PlayPS);
    }

    public void TurnUp()
    {
        // Stopping comes before the rotate back, so pouring ends the moment the button is
        // released.
        StopPS();
        transform.DOLocalRotate(new Vector3(0, -79.63f, 0), 0.25f);
    }

    public void PlayPS()
    {
        if (Input.GetMouseButton(0))
        {
            gasPs.Play();
            pourAS.Play();
        }
    }

    public void StopPS()
    {
        gasPs.Stop();
        pourAS.Stop();
    }

    IEnumerator PlayAS()
    {
        yield return new WaitForSeconds(0.5f);
        pourAS.Play();
    }

    IEnumerator StopAS()
    {
        yield return new WaitForSeconds(0.5f);
        pourAS.Stop();
    }

    public void ClearPS()
    {
        gasPs.Clear();
    }
}
