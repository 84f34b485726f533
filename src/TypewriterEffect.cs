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

    TMP_Text textComp;

    public void StartTyping()
    {
        StartCoroutine(Type());
    }

    IEnumerator Type()
    {
        textComp = GetComponent<TMP_Text>();
        textComp.maxVisibleCharacters = 0;

        for (int i = 1; i <= textComp.text.Length; i++)
        {
            textComp.maxVisibleCharacters = i;
            yield return new WaitForSeconds(timeBetweenChars);
        }

        IntroManager.instance.IntroTextEnded();
    }
}
