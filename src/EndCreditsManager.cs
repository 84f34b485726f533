/*
 * Plays the end credits: a full-screen image fades from opaque to clear over 5 seconds, Update
 * drives the RV object along a path until it reaches the end, and Roll shows each credit panel in
 * turn, then fades back to opaque and loads the main menu scene. Roll runs as a chain of
 * coroutines, each starting the next and advancing the shared count. After 3 seconds AchWait also
 * unlocks an achievement if an object tagged SteamManager exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathCreation;
using UnityEngine.UI;
using DG.Tweening;
using PathCreation.Examples;
using UnityEngine.SceneManagement;

public class EndCreditsManager : MonoBehaviour
{
    public PathCreator pathCreator;
    public EndOfPathInstruction end;
    public GameObject RV;
    public float speed;
    float dstTravelled;
    bool triggered;
    public Image transitionImage;
    public GameObject[] creditPanels;
    public float holdTime;
    private bool first;
    private float iHoldTime;
    private int count;

    private void Start()
    {
        // Setting triggered before the first frame lets Update start moving the RV at once.
        triggered = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0), 5);
        count = 0;
        first = true;
        StartCoroutine(Roll());
        foreach(GameObject panel in creditPanels)
        {
            panel.SetActive(false);
        }
        iHoldTime = holdTime;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        StartCoroutine(AchWait());

    }

    IEnumerator AchWait()
    {
        yield return new WaitForSeconds(3);
        GameObject SteamManager = GameObject.FindGameObjectWithTag("SteamManager");
        if (SteamManager)
        {
            SteamManager.GetComponent<steamAch>().UnlockAchievement("SURVIVOR");
        }

    }


    private void Update()
    {
        // triggered is checked first so that, once the RV has been destroyed, the other checks are
        // skipped.
        if (triggered && RV.activeInHierarchy && pathCreator.isActiveAndEnabled)
        {
            dstTravelled += speed * Time.deltaTime;
            RV.transform.position = pathCreator.path.GetPointAtDistance(dstTravelled, end);
            RV.transform.rotation = pathCreator.path.GetRotationAtDistance(dstTravelled, end);
            if (dstTravelled >= pathCreator.path.length)
            {
                Destroy(RV);
                triggered = false;
            }
        }
    }

    private IEnumerator Roll()
    {
        if (first)
        {
            yield return new WaitForSeconds(7.8f);
            first = false;
        }
        else
        {
            yield return new WaitForSeconds(holdTime);
        }
        // Restores the hold time captured in Start, so a changed holdTime lasts for one wait only.
        holdTime = iHoldTime;
        if (count < creditPanels.Length)
        {
           foreach(GameObject panel in creditPanels)
           {
                panel.SetActive(false);
           }
           
            // With three panels and a holdTime of 4, panels appear at 7.8, 11.8 and 15.8 seconds;
            // at 19.8 all are hidden, and the scene loads at 23.8.
            creditPanels[count++].SetActive(true);
            print("rolling");
            StartCoroutine(Roll());
        }
        else
        {
            foreach (GameObject panel in creditPanels)
            {
                panel.SetActive(false);
            }
            yield return new WaitForSeconds(2);
            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0);
            transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1), 1);
            yield return new WaitForSeconds(2);


            SceneManager.LoadScene("Main Menu");
          
        } 
    }
}
