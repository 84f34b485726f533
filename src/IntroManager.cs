/*
 * Runs an intro scene: Start locks and hides the cursor and starts the title typing.
 * IntroTextEnded frees the cursor and after 1 s shows the first subtitle and the any-key text, and
 * LoadGame opens nextScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour
{
    public static IntroManager instance;

    public GameObject anyKeyText;

    public AudioSource ambAS;

    public IntroSubChain firstSubText;

    public TypewriterEffect titleText;

    public string nextScene;

    void Start()
    {
        // Set in Start, not Awake, so other scripts' Start may run before it exists.
        instance = this;

        anyKeyText.SetActive(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        titleText.StartTyping();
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

    public void LoadGame()
    {
        // A null or empty nextScene falls back to First Scene.
        if (string.IsNullOrEmpty(nextScene))
        { 
            SceneManager.LoadScene("First Scene");
        }
        else
        {
            SceneManager.LoadScene(nextScene);
        }
    }
}
