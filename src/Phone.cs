/*
 * Opens and closes a phone overlay that doubles as the pause state: Escape toggles it when no
 * conversation, computer use or UI transition is active. Opening unlocks and shows the cursor,
 * shows the canvas, resets scrollbars, redraws the signal bars and sets the pause flag. Closing
 * with Escape also notifies scene-specific managers, chosen by scene name. PhoneSignal maps levels
 * 0 to 4 onto NetworkStatus and redraws the bars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Phone : MonoBehaviour
{
    public GameObject phoneCanvas;

    public Scrollbar[] scrollB;

    [Header("Network Bars")]
    public Image bar1;              //Low
    public Image bar2;              //High
    public Image bar3;              //And so on...
    public Image bar4;

    public NetworkStatus networkStatus;
    public GameObject networkBarsObj;
    public GameObject noServiceObj;
    /// <summary>
    /// Unlit bars use white at 0.1 alpha and lit bars use opaque white; both are built in Start.
    /// </summary>
    Color lowAlpha;
    Color highAlpha;

    void Start()
    {
        phoneCanvas.SetActive(false);

        lowAlpha = Color.white;
        lowAlpha.a = 0.1f;

        highAlpha = Color.white;
    }

    void Update()
    {
        // Escape is ignored entirely during conversations, computer use or UI transitions.
        if (!GameManager.instance.isConversing && !GameManager.instance.onComputer &&
            !GameManager.instance.uIManager.inTransition)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!GameManager.instance.isPaused)
                {
                    OpenPhone();
                }
                else if (GameManager.instance.isPaused)
                {
                    ClosePhone();

                    // These scene follow-ups run only when Escape closes the phone, not when other
                    // code calls ClosePhone directly.
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Watchtower")
                    {
                        if (GameManager.instance.watchTowerManager != null)
                            GameManager.instance.watchTowerManager.PhoneClosedSub();
                    }
                    else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "First Scene")
                    {
                        GameManager.instance.rVController.getUpTextOn = true;
                    }
                }
            }
        }
    }

    public enum NetworkStatus
    {
        Bar1,       //Low
        Bar2,       //High
        Bar3,       //And so on...
        Bar4,
        NoService   //No Bars
    }

    public void OpenPhone()
    {
        //Phone settings
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        phoneCanvas.SetActive(true);

        //Reset scrollbars
        StartCoroutine(ResetScrollbars());

        //Bars
        SetNetworkStatus();

        //Pause
        GameManager.instance.isPaused = true;

        // Hides the Escape prompt while the phone is open.
        GameManager.instance.uIManager.escText.gameObject.SetActive(false);

        //Notifications
        GameManager.instance.notifSystem.OpenPhone();

        // Clears the controls hint only if it is exactly the localized EscToRead text; other hints
        // stay.
        if (GameManager.instance.uIManager.controlsText.text ==
            F2FLocalizedText.GetLocalizedText("ep4_controls", "EscToRead"))
        {
            GameManager.instance.uIManager.controlsText.text = "";
        }
    }

    public void ClosePhone()
    {
        //Pause
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        phoneCanvas.SetActive(false);

        GameManager.instance.isPaused = false;
    }

    public void SetNetworkStatus()
    {
        // If either object is unassigned, nothing is redrawn.
        if (noServiceObj && networkBarsObj)
        {
            // Each level lights that many bars from the left and dims the rest; for Bar2, bars 1
            // and 2 are opaque and bars 3 and 4 are at 10 percent alpha.
            if (networkStatus == NetworkStatus.Bar1)
            {
                noServiceObj.SetActive(false);
                networkBarsObj.SetActive(true);

                bar1.color = highAlpha;
                bar2.color = lowAlpha;
                bar3.color = lowAlpha;
                bar4.color = lowAlpha;
            }
            else if (networkStatus == NetworkStatus.Bar2)
            {
                noServiceObj.SetActive(false);
                networkBarsObj.SetActive(true);

                bar1.color = highAlpha;
                bar2.color = highAlpha;
                bar3.color = lowAlpha;
                bar4.color = lowAlpha;
            }
            else if (networkStatus == NetworkStatus.Bar3)
            {
                noServiceObj.SetActive(false);
                networkBarsObj.SetActive(true);

                bar1.color = highAlpha;
                bar2.color = highAlpha;
                bar3.color = highAlpha;
                bar4.color = lowAlpha;
            }
            else if (networkStatus == NetworkStatus.Bar4)
            {
                noServiceObj.SetActive(false);
                networkBarsObj.SetActive(true);

                bar1.color = highAlpha;
                bar2.color = highAlpha;
                bar3.color = highAlpha;
                bar4.color = highAlpha;
            }
            else if (networkStatus == NetworkStatus.NoService)
            {
                noServiceObj.SetActive(true);
                networkBarsObj.SetActive(false);
            }
        }
    }

    public void ResetScroll()
    {
        StartCoroutine(ResetScrollbars());
    }
    IEnumerator ResetScrollbars()
    {
        // Waits 0.1 seconds after being started, then sets every scrollbar in scrollB to value 0.
        yield return new WaitForSeconds(0.1f);

        foreach (Scrollbar item in scrollB)
        {
            item.value = 0;
        }
    }

    public void PhoneSignal(int signal)
    {
        // A signal outside 0 to 4 leaves networkStatus unchanged, but the display is still redrawn
        // from the current status.
        if (signal == 0)
        {
            networkStatus = NetworkStatus.NoService;
        }
        else if (signal == 1)
        {
            networkStatus = NetworkStatus.Bar1;
        }
        else if (signal == 2)
        {
            networkStatus = NetworkStatus.Bar2;
        }
        else if (signal == 3)
        {
            networkStatus = NetworkStatus.Bar3;
        }
        else if (signal == 4)
        {
            networkStatus = NetworkStatus.Bar4;
        }

        SetNetworkStatus();
    }
}
