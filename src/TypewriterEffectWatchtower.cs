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
        yield return TypewriterEffect.TypeOut(GetComponent<TMP_Text>(), timeBetweenChars);

        GetComponentInParent<IntroManagerWatchtower>().IntroTextEnded();
    }
}
