using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Types out a watchtower intro title, then tells the IntroManagerWatchtower above it that the
/// title is done.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class TypewriterEffectWatchtower : MonoBehaviour
{
    public float timeBetweenChars = 0.08f;

    public void StartTyping()
    {
        StartCoroutine(Type());
    }

    IEnumerator Type()
    {
        TMP_Text text = GetComponent<TMP_Text>();
        text.maxVisibleCharacters = 0;
        for (int i = 1; i <= text.text.Length; i++)
        {
            text.maxVisibleCharacters = i;
            yield return new WaitForSeconds(timeBetweenChars);
        }

        GetComponentInParent<IntroManagerWatchtower>().IntroTextEnded();
    }
}
