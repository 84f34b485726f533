using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows one subtitle line at a time. A new line replaces the one on screen.
/// </summary>
public class Subtitle : MonoBehaviour
{
    public TMP_Text subtitleText;

    public void ShowSubAndClose(string text, float seconds = 4f, float delay = 0f)
    {
        StopAllCoroutines();
        StartCoroutine(_ShowSubAndClose(text, seconds, delay));
    }

    /// <summary>
    /// The line waits for delay, stays for seconds, then the text is hidden.
    /// </summary>
    IEnumerator _ShowSubAndClose(string text, float seconds, float delay)
    {
        subtitleText.gameObject.SetActive(false);
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        subtitleText.text = text;
        subtitleText.gameObject.SetActive(true);

        yield return new WaitForSeconds(seconds);

        subtitleText.gameObject.SetActive(false);
    }
}
