/*
 * Follows the IntroManager flow, except typing starts only when StartTyping is called, the cursor
 * is never locked here, and no scene is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroManagerWatchtower : MonoBehaviour
{
    public GameObject anyKeyText;

    public IntroSubChainWatchtower firstSubText;

    public TypewriterEffectWatchtower titleText;

    public bool isDone;

    void Start()
    {
        anyKeyText.SetActive(false);
    }

    public void StartTyping()
    {
        if (titleText != null)
        {
            titleText.StartTyping();
        }
        else
        {
            // With no title text assigned, typing is skipped and the end steps run at once.
            IntroTextEnded();
        }
    }

    public void IntroTextEnded()
    {
        StartCoroutine(subWait(1));

        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
    }

    IEnumerator subWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        firstSubText.ShowText();

        if (anyKeyText)
        {
            anyKeyText.SetActive(true);
        }
    }
}
