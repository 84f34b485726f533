using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Types out the intro title one character at a time, then tells the IntroManager that the title
/// is done so the story texts can follow.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class TypewriterEffect : MonoBehaviour
{
    public float timeBetweenChars = 0.08f;

    public void StartTyping()
    {
        StartCoroutine(Type());
    }

    IEnumerator Type()
    {
        yield return TypeOut(GetComponent<TMP_Text>(), timeBetweenChars);
        IntroManager.instance.IntroTextEnded();
    }

    /// <summary>Shows the text's characters one by one, timeBetweenChars apart.</summary>
    public static IEnumerator TypeOut(TMP_Text text, float timeBetweenChars)
    {
        text.maxVisibleCharacters = 0;
        for (int i = 1; i <= text.text.Length; i++)
        {
            text.maxVisibleCharacters = i;
            yield return new WaitForSeconds(timeBetweenChars);
        }
    }
}
