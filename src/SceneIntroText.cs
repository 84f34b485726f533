using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Types a scene's intro text over the black screen. isTyping stays true from StartTyping until
/// the text has been typed and held, then the text is hidden.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class SceneIntroText : MonoBehaviour
{
    public float timeBetweenChars = 0.05f;
    public float holdTime = 2f;

    public bool isTyping;

    public void StartTyping()
    {
        isTyping = true;
        gameObject.SetActive(true);
        StartCoroutine(Type());
    }

    IEnumerator Type()
    {
        yield return TypewriterEffect.TypeOut(GetComponent<TMP_Text>(), timeBetweenChars);

        yield return new WaitForSeconds(holdTime);

        isTyping = false;
        gameObject.SetActive(false);
    }
}
