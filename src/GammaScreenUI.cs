/*
 * Runs the gamma setup screen. On start it shows either Back or Done by the FromMainMenu flag,
 * clears that flag and fades in from black. Back and Done each fade to black over 1.5 s before
 * loading Main Menu, and Back also sets OpenOptions to 1.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GammaScreenUI : MonoBehaviour
{
    public RectTransform backButton;
    public RectTransform doneButton;

    public Image blackPanel;

    void Start()
    {
        // GetInt returns 0 when the key was never set, so arriving without the flag shows Done.
        if (PlayerPrefs.GetInt("FromMainMenu") == 0)
        {
            backButton.gameObject.SetActive(false);
            doneButton.gameObject.SetActive(true);
        }
        else
        {
            backButton.gameObject.SetActive(true);
            doneButton.gameObject.SetActive(false);
        }

        // Reset at once, so the next visit shows Done unless the flag is set again first.
        PlayerPrefs.SetInt("FromMainMenu", 0);

        StartCoroutine(FadeIn());
    }

    public IEnumerator FadeIn()
    {
        blackPanel.gameObject.SetActive(true);
        // Alpha is forced to 1 and tweened to 0 over 1.5 s; the panel is then turned off so it no
        // longer sits over the buttons.
        blackPanel.color = new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 1);
        blackPanel.DOColor(new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 0), 1.5f);
        yield return new WaitForSeconds(1.5f);
        blackPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The gamma slider's handler. The stored value is what the main menu and every later scene
    /// put into Color Grading's gamma offset.
    /// </summary>
    public void OnGammaValueChange(float value)
    {
        PlayerPrefs.SetFloat("GammaCorrection", value);
    }

    public void Back()
    {
        StartCoroutine(_Back());
    }

    public IEnumerator _Back()
    {
        blackPanel.gameObject.SetActive(true);
        blackPanel.color = new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 0);
        blackPanel.DOColor(new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 1), 1.5f);
        yield return new WaitForSeconds(1.5f);
        // Set only on the Back path, after the fade and just before the load.
        PlayerPrefs.SetInt("OpenOptions", 1);
        SceneManager.LoadScene("Main Menu");
    }

    public void Done()
    {
        StartCoroutine(_Done());
    }

    public IEnumerator _Done()
    {
        blackPanel.gameObject.SetActive(true);
        blackPanel.color = new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 0);
        blackPanel.DOColor(new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 1), 1.5f);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Main Menu");
    }
}
