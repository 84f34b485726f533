/*
 * Shows a chain of intro subtitles one at a time: ShowText reveals this object's text and starts a
 * timeout, and either a released key press or the timeout calls NextText. NextText passes control
 * to the linked next IntroSubChain, or at the end of the chain hides every tagged subtitle and
 * asks IntroManager to load the game.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class IntroSubChain : MonoBehaviour
{
    TextMeshProUGUI textComp;
    bool textOpened;
    bool holdingDown;
    public bool startSceneAfterThis;
    public bool clearTextsBefore;

    public float autoNextTime = 60f;

    public bool canSkip = true;

    public GameObject[] storySubTexts;
    
    // Start is called before the first frame update
    void Start()
    {
        textComp = gameObject.GetComponent<TextMeshProUGUI>();
        // Every tagged subtitle, this one included, is collected so that clearing before showing
        // and hiding at the end reach all of them.
        storySubTexts = GameObject.FindGameObjectsWithTag("IntroSubTexts");
        textComp.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(textOpened){
            if(Input.anyKey){
                holdingDown = true;
            }
            
            // Advancing happens on the release that follows a press, so one press held over many
            // frames moves the chain only one step.
            if(canSkip && !Input.anyKey && holdingDown){
                NextText();
                holdingDown = false;
            }
            
        }
    }

    public void ShowText(){
        if(clearTextsBefore){
            foreach(GameObject obj in storySubTexts){
                obj.GetComponent<TextMeshProUGUI>().enabled = false;
            }
        }
        

        textComp.enabled = true;
        textOpened = true;
        StartCoroutine(autoNext());
    }

    bool nexted = false;

    /// <summary>
    /// Disabling the component does not stop this coroutine, so the nexted check keeps an already
    /// skipped text from advancing the chain again when the timer ends.
    /// </summary>
    IEnumerator autoNext() {
        yield return new WaitForSeconds(autoNextTime);
        
        if(!nexted){
            NextText();
        }
        
    }

    [SerializeField]
    GameObject nextText;

    void NextText(){
        
        if(nextText){
            
            nextText.GetComponent<IntroSubChain>().ShowText();
        }
        else{
            foreach(GameObject obj in storySubTexts){
                obj.GetComponent<TextMeshProUGUI>().enabled = false;
            }
            IntroManager.instance.LoadGame();
        }
        // Disabling this component stops Update from reading further input for this link.
        gameObject.GetComponent<IntroSubChain>().enabled = false;
        nexted = true;
    }
}
