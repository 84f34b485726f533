/*
 * Runs an in-game desktop computer: a boot animation and password login, a drawn cursor, pop-up
 * windows, a weather-report form, spreadsheets, a video player, a smiley helper that speaks
 * localized lines, and a minigame loaded as an extra scene. BootUp is the entry point; it ends by
 * setting isDesktopOn, which Update needs before it tracks the cursor, plays click sounds or makes
 * the smiley blink. The current story step comes from GameManager.instance.watchTowerManager.seq.
 * That step decides whether the login plays, which values the form accepts, which sheet it fills
 * and which pop-ups appear. Each window keeps its own private open flag, and ResetComputer clears
 * all of them so the next sit-down starts from a clean state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Video;
/// <summary>
/// Windows share one pattern. A private bool guards Open and Close. Open activates the window and
/// grows it from 0.4 to full scale in 0.2 s. Close shrinks it back and deactivates it only when the
/// shrink tween completes. Because the flag flips at the start of the tween, a window counts as
/// closed while it is still shrinking.
/// </summary>
public class ComputerManager : MonoBehaviour
{
    /// <summary>
    /// Debounce gate for the click sound. Click clears it for 0.05 s, so a second press inside that
    /// span makes no sound.
    /// </summary>
    public bool clickSound = true;
    /// <summary>
    /// Set true when the minigame finishes loading and by HideCursor, and set false by ShowCursor;
    /// nothing in this class reads it.
    /// </summary>
    public bool zombieFocused = true;
    /// <summary>
    /// Seconds until the smiley's next blink. Update counts it down only while the desktop is on.
    /// After each blink it is redrawn at random between 5 and 15 s, and ToggleSmile also redraws
    /// it.
    /// </summary>
    private float idleTimer = 5;
    /// <summary>
    /// ToggleSmile reads this to choose between SmileAppear and SmileDisappear. Both set it at once
    /// rather than when their tween ends, so a quick second toggle reverses the first.
    /// </summary>
    public bool smileEnabled = true;

    public Canvas parentCanvas;
    public Canvas cursorCanvas;
    /// <summary>
    /// Drawn cursor on the computer canvas. CursorSet hides the system cursor, so this is the only
    /// pointer the player sees, and Update moves it to the mouse each frame while isDesktopOn.
    /// </summary>
    public RectTransform cursor;
    public Sprite normalCursor;
    public Sprite loadingCursor;
    public AudioSource clickAS;
    /// <summary>
    /// Click picks one clip at random on each press, so this needs at least one entry.
    /// </summary>
    public AudioClip[] clicks;
    public AudioSource computerBackgroundAS;

    [Header("Boot Up")]
    public GameObject bootUpParent;
    public GameObject bootUpHeader;
    public RectTransform textBlock;
    public RectTransform bar3;
    public TMP_Text cmdText;
    public TMP_Text azcText;
    public TMP_Text _1;
    public TMP_Text startingRainbow;
    public TMP_Text _2;

    [Header("Desktop")]
    public GameObject desktopParent;
    public RectTransform desktopBackground;
    
    public RectTransform taskbar;
    public RectTransform taskbar3AM;
    public RectTransform taskbar7PM;
    public RectTransform taskbar11PM;
    /// <summary>
    /// Revealed one after another, 0.05 s apart, at the end of BootUp and again in UpdateSystem.
    /// </summary>
    public RectTransform[] icons;
    /// <summary>
    /// Cleared while the player should stay at the desk: after a correct password until the desktop
    /// is up, during the first Seq1 radio conversation, and while the minigame scene loads. It is
    /// set again at the login screen, on the desktop and once the minigame is ready.
    /// </summary>
    public bool canGetup;
    /// <summary>
    /// Enables cursor tracking, click sounds and blinking in Update. BootUp sets it, and no method
    /// here clears it.
    /// </summary>
    public bool isDesktopOn;
    /// <summary>
    /// Set when BootUp reaches the desktop; ResetComputer clears it.
    /// </summary>
    public bool bootUpDone;
    /// <summary>
    /// Created in Start at the screen size, then reused by CapturePhoto, which resizes it to the
    /// current screen before each read.
    /// </summary>
    private Texture2D screenCapture;
    public GameObject screen;
    /// <summary>
    /// Receives the final captured frame as both its main texture and its emission map when the
    /// player leaves the computer.
    /// </summary>
    public Material screenMaterial;

    [Header("StartUp")]
    public GameObject startUpParent;
    public GameObject loading;
    public AudioSource beepAS;
    public AudioSource startupAS;

    [Header("Form")]
    public GameObject formWindow;
    /// <summary>
    /// Guards OpenFormWindow and CloseFormWindow; it is also cleared as soon as a valid report is
    /// submitted.
    /// </summary>
    bool formOpen = false;
    public TMP_InputField formDate;
    public TMP_InputField formTime;
    public TMP_InputField temperatureInput;
    public GameObject tempEmpty;
    public TMP_InputField windSpeedInput;
    public GameObject windEmpty;
    public TMP_Dropdown weatherCondition;
    public TMP_InputField campersAssisted;
    public GameObject campersAssistedEmpty;
    public TMP_InputField reportedBy;
    public GameObject reportedByEmpty;

    /// <summary>
    /// On a successful submit its text goes into the sheet's time cell; formTime is only filled for
    /// display when the form opens.
    /// </summary>
    public TMP_InputField time;

    [Header("Sheets")]
    public GameObject sheetsWindow;
    bool sheetsOpen = false;
    public TMP_Text inputname;
    public TMP_Text inputTemp;
    public TMP_Text inputWind;
    public TMP_Text inputTime;
    public TMP_Text inputWeather;
    public TMP_Text inputCampers;
    public GameObject row8Blank;
    /// <summary>
    /// Replaces row8Blank eight seconds after a successful Seq1 submit, but only if the Seq1 sheets
    /// are still open at that moment.
    /// </summary>
    public GameObject row8Updated;

    public GameObject sheetsWindowSeq4;
    bool sheetsOpenSeq4 = false;
    public TMP_Text inputnameSeq4;
    public TMP_Text inputTempSeq4;
    public TMP_Text inputWindSeq4;
    public TMP_Text inputTimeSeq4;
    public TMP_Text inputWeatherSeq4;
    public TMP_Text inputCampersSeq4;

    public GameObject sheetsWindowSeq6;
    bool sheetsOpenSeq6 = false;
    public TMP_Text inputnameSeq6;
    public TMP_Text inputTempSeq6;
    public TMP_Text inputWindSeq6;
    public TMP_Text inputTimeSeq6;
    public TMP_Text inputWeatherSeq6;
    public TMP_Text inputCampersSeq6;

    [Header("PopUp")]
    public GameObject reportPopUpWindow;
    public GameObject seq1Text;
    public GameObject seq4Text;
    public GameObject seq6Text;
    bool reportPopUpOpen = false;

    public GameObject serverDownPopUpWindow;
    bool serverDownPopUpOpen = false;

    public GameObject serverMismatchPopUpWindow;
    bool serverMismatchPopUpOpen = false;

    [Header("MapViewer")]
    public GameObject mapViewerWindow;
    bool mapViewerOpen = false;
    /// <summary>
    /// Map scale, kept between 1 and 2 in steps of 0.25 by ZoomIn and ZoomOut.
    /// </summary>
    public float zoomValue = 1.0f;

    [Header("Sounds")]
    public AudioSource errorAS;
    public AudioSource pingAS;
    public AudioSource formSubmittedAS;

    [Header("Zombie Game")]
    public RawImage zombieRawImage;
    public RawImage blackScreen;
    public GameObject zombiePopUpWindow;
    bool zombiePopUpOpen = false;
    public bool zombieFullScreen = false;
    public GameObject playButton;
    public GameObject exitButton;
    public GameObject playAgain;

    [Header("Smile")]
    public GameObject smile;
    public GameObject smileTextBox;
    public setAsLastSibling smileSetAsLastSibling;
    public TMP_Text smileText;
    public Animator smileAnimator;
    /// <summary>
    /// Makes the end-of-video achievement fire at most once for this component; ResetComputer
    /// leaves it set.
    /// </summary>
    bool achTriggered = false;
    /// <summary>
    /// True when the current speech bubble came from a click and false when it came from
    /// ShowSmileText; nothing here reads it.
    /// </summary>
    bool smileClicked = false;
    public AudioSource smileAS;
    public AudioClip[] smileClips;
    /// <summary>
    /// Cooldown in seconds between smiley clicks. SmileClick sets it to 2, and Update counts it
    /// down while canClick is false.
    /// </summary>
    float clickTimer = 0;
    /// <summary>
    /// Starts false, but clickTimer starts at 0. The first Update therefore drops the timer below
    /// zero and sets this true, so the smiley can be clicked from the first frame.
    /// </summary>
    bool canClick = false;
    /// <summary>
    /// Chooses the line ShowSmileText shows. Every value except Random maps to a key with the same
    /// name in the ep4_smiley table.
    /// </summary>
    public enum SmileyText { Startup, Console, Minigame, Report, Map, Random }

    [Header("Terminal")]
    public GameObject terminalWindow;
    bool terminalOpen = false;

    [Header("Video")]
    public VideoPlayer videoPlayer;
    public Slider videoSlider;
    public Slider volumeSlider;
    /// <summary>
    /// While true, Update copies playback progress into videoSlider and checks whether the video
    /// has reached its end.
    /// </summary>
    public bool videoOpen;
    public bool videoValueChanged;
    public GameObject videoWindow;
    bool videoWindowOpen = false;
    /// <summary>
    /// True from VideoSliderDown until VideoSliderUp, so Update does not overwrite the value the
    /// player is dragging.
    /// </summary>
    bool videoSilderValueChanging = false;
    public RawImage videoImage;
    public Image playVideo;
    public Sprite playClicked;
    public Sprite playNotClicked;
    public Image pauseVideoButton;
    public Sprite pauseClicked;
    public Sprite pauseNotClicked;
    public Image stopVideoButton;
    public Sprite stopClicked;
    public Sprite stopNotClicked;
    /// <summary>
    /// Clears videoOpen for the rest of this frame, so Update skips its sync and achievement check.
    /// It then sets the slider from the current frame, resumes playback if it had stopped, and sets
    /// videoOpen back to true after the frame ends. videoOpen ends up true whatever it was before
    /// the call.
    /// </summary>
    IEnumerator SyncSliderAndPlay()
    {
        videoOpen = false;
        videoSlider.value = videoPlayer.frame / (float)videoPlayer.frameCount;
        if(!videoPlayer.isPlaying)
        {
            videoPlayer.Play();
        }
        yield return new WaitForEndOfFrame();
        videoOpen = true;
    }



    void Start()
    {
        // Starts as an RGB24 texture without mip maps. The size is only a starting point, because
        // CapturePhoto reinitializes it to the screen size at capture time.
        screenCapture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // Masks the characters typed into the login field.
        inputPassword.inputType = TMP_InputField.InputType.Password;
        // Makes the first BootUp play the full animation instead of jumping straight to the login
        // screen.
        atLogin = false;
    }

    void Update()
    {
        // Either Enter key submits the password with the same check as PasswordEnter. It only acts
        // while inPassword is set; BootUp sets that flag at the login screen and a correct entry
        // clears it.
        if(Input.GetKeyDown(KeyCode.KeypadEnter)||Input.GetKeyDown(KeyCode.Return))
        {
            if(inPassword)
            {
                Debug.Log("passowrd enter");
                // A match sets passwordEntered, which releases the wait loop in BootUp. A wrong
                // entry shows wrongPassword and plays the error sound but leaves inPassword set,
                // so the player can try again.
                if(inputPassword.text == "ironbark11")
                {
                    passwordEntered = true;
                    inPassword = false;
                    pingAS.Play();
                }
                else
                {
                    wrongPassword.SetActive(true);
                    errorAS.Play();
                }
            }
        }

        if (isDesktopOn)
        {
            Vector2 position;
            // Converts the mouse's screen position into the canvas's local space using the canvas
            // camera. The next line converts that point to world space, because transform.position
            // takes a world position.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, Input.mousePosition, parentCanvas.worldCamera, out position);
            var position2 = parentCanvas.transform.TransformPoint(position);

            cursor.transform.position = position2;

            // Both left and right buttons click, but only while the desktop is on.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                if (clickSound)
                {
                    StartCoroutine(Click());
                }

            }

            idleTimer -= Time.deltaTime;

            // Example: if the draw gives 8.2, the Blink trigger fires after about 8.2 s of desktop
            // time and a new delay is drawn. Time spent away from the desktop does not count.
            if(idleTimer <= 0)
            {
                idleTimer = Random.Range(5f, 15f);
                smileAnimator.SetTrigger("Blink");
            }
            
        }


        if(videoOpen == true)
        {
            // frameCount is 0 until the clip is prepared, and 0 / 0f would put NaN into the
            // slider. Example: frame 150 of 300 gives a slider value of 0.5.
            if(videoSilderValueChanging == false && videoPlayer.frameCount > 0)
            {
                videoSlider.value = videoPlayer.frame / (float)videoPlayer.frameCount;
            }
            // Above 0.99 counts as watched to the end; for example, frame 298 of 300 gives 0.993.
            // If no object carries the SteamManager tag, no achievement is sent, but achTriggered
            // is still set, so it is not tried again.
            if(videoSlider.value > .99 && !achTriggered)
            {
                GameObject b = GameObject.FindGameObjectWithTag("SteamManager");
                if(b)
                {
                    b.GetComponent<steamAch>().UnlockAchievement("TOPOFTHEMORNIN");
                }
                achTriggered = true;
                print("jack achivement should be called");
            }
        }

        // Runs every frame whether or not the desktop is on, so the cooldown also expires while
        // the player is away.
        if(!canClick)
        {
            clickTimer -= Time.deltaTime;
            if(clickTimer <0)
            {
                clickTimer = 0;
                canClick = true;
            }
        }
       
    }
    public void VideoValueChanged()
    {
        // Restarting the coroutine on each value change re-syncs the slider with the frame and
        // keeps the video playing.
        StartCoroutine(SyncSliderAndPlay());

    }
    public void VideoSliderDown()
    {
        // Pausing holds the picture still during the drag, and the flag stops Update from moving
        // the handle under the player's mouse.
        videoSilderValueChanging = true;
        videoPlayer.Pause();
        print("slider down");
    }
    public void VideoSliderUp()
    {
        // Turns the slider fraction back into a frame, e.g. 0.5 of 300 frames gives frame 150.
        videoPlayer.SeekToFraction(videoSlider.value);
        // Playback resumes on release even if the video was paused before the drag.
        videoPlayer.Play();
        // Cleared after the seek, so Update starts syncing again from the new position.
        videoSilderValueChanging = false;
        print("slider up");
    }

    public void ToggleSmile()
    {
        // Toggling the smiley also pushes back its next blink.
        idleTimer = Random.Range(5f, 15f);
        if(smileEnabled)
        {
            SmileDisappear();
        }
        else
        {
            SmileAppear();
        }
    }
    public void SmileAppear()
    {
        // The flag is set before the tween, so a ToggleSmile during the pop-in already sees the
        // smiley as shown.
        smileEnabled = true;
        smile.gameObject.SetActive(true);
        // The scale is reset before tweening, so the pop-in always starts from zero; a shrink still
        // running is killed, so it cannot hide the smiley when it ends.
        smile.transform.DOKill();
        smile.transform.localScale = Vector3.zero;
        smile.transform.DOScale(new Vector3(1, 1, 1), .5f).SetEase(Ease.OutBounce);
    }
    public void SmileDisappear()
    {
        // The scale is forced to one first, so the shrink always runs its full 0.5 s. SmileDisable
        // deactivates the object only when the shrink completes.
        smileEnabled = false;
        smile.transform.localScale = Vector3.one;
        smile.transform.DOScale(new Vector3(0, 0, 0), .5f).SetEase(Ease.InBack).OnComplete(SmileDisable);
    }
    public void SmileDisable()
    {
        smile.gameObject.SetActive(false);
    }

    public IEnumerator ShowSmileText(SmileyText smileyText)
    {
        // Delays the line by 1.5 s. If several callers start this close together, each one
        // overwrites the text in turn.
        yield return new WaitForSeconds(1.5f);
        switch (smileyText)
        {
            //Startup, Console, Minigame, Report, Map, Random
            case SmileyText.Startup:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Startup");
                break;
            case SmileyText.Console:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Console");
                break;
            case SmileyText.Minigame:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Minigame");
                break;
            case SmileyText.Report:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Report");
                break;
            case SmileyText.Map:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Map");
                break;
            case SmileyText.Random:
                // The int overload of Random.Range excludes its upper bound, so this picks 1 to 10
                // with equal odds, one for each RandomN key.
                int a = Random.Range(1, 11);
                switch (a)
                {
                    case 1:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random1");
                        break;
                    case 2:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random2");
                        break;
                    case 3:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random3");
                        break;
                    case 4:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random4");
                        break;
                    case 5:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random5");
                        break;
                    case 6:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random6");
                        break;
                    case 7:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random7");
                        break;
                    case 8:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random8");
                        break;
                    case 9:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random9");
                        break;
                    case 10:
                        smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random10");
                        break;
                }
                break;
        }
        smileSetAsLastSibling.LastSibling();
        smileTextBox.SetActive(true);
        // The bubble starts at zero scale and grows over 0.5 s after a 0.3 s delay, so it is fully
        // shown 0.8 s after this point. The voice clip starts at once.
        smileTextBox.transform.localScale = Vector3.zero;
        smileTextBox.transform.DOScale(new Vector3(1, 1, 1), .5f).SetEase(Ease.OutQuad).SetDelay(.3f);
        smileAnimator.SetTrigger("Rotate");
        smileClicked = false;
        // Picks a voice clip at random, so smileClips needs at least one entry.
        smileAS.clip = smileClips[Random.Range(0, smileClips.Length)];
        smileAS.Play();
        
   

        
        
    }
    public void SmileClick()
    {
        // A click during the 2 s cooldown is ignored completely: no line, no animation, no sound.
        if(!canClick)
        {
            return;
        }
        canClick = false;
        clickTimer = 2;



        // The range is 1 to 9, so a click only reaches keys Random1 to Random9.
        int a = Random.Range(1, 10);
        switch (a)
        {
            case 1:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random1");
                break;
            case 2:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random2");
                break;
            case 3:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random3");
                break;
            case 4:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random4");
                break;
            case 5:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random5");
                break;
            case 6:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random6");
                break;
            case 7:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random7");
                break;
            case 8:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random8");
                break;
            case 9:
                smileText.text = F2FLocalizedText.GetLocalizedText("ep4_smiley", "Random9");
                break;
        }
        smileSetAsLastSibling.LastSibling();
        smileTextBox.SetActive(true);
        smileTextBox.transform.localScale = Vector3.zero;
        smileTextBox.transform.DOScale(new Vector3(1, 1, 1), .5f).SetEase(Ease.OutQuad).SetDelay(.3f);
        smileAnimator.SetTrigger("Rotate");
        smileClicked = true;
        smileAS.clip = smileClips[Random.Range(0, smileClips.Length)];
        smileAS.Play();
    }

    public void CursorSet()
    {


        // Hides the system cursor and keeps it inside the game window; the drawn cursor takes its
        // place.
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;
    }

    public void PowerOut()
    {
        // Blanks the monitor by stopping the computer's background sound and hiding both the
        // screen object and defaultScreen.
        computerBackgroundAS.Stop();
        screen.SetActive(false);
        defaultScreen.SetActive(false);
    }

    public void ExitComputer()
    {
        computerBackgroundAS.Stop();
        // Freezes the monitor on its last image: CapturePhoto reads the screen at the end of the
        // frame and puts it on screenMaterial.
        StartCoroutine(CapturePhoto());
    }

    IEnumerator Click()
    {
        // The flag stays cleared until the coroutine resumes, so Update starts no second Click
        // during those 0.05 s.
        clickSound = false;
        clickAS.clip = clicks[Random.Range(0, clicks.Length)];
        // Varies the pitch by up to 5% either way.
        clickAS.pitch = Random.Range(.95f, 1.05f);
        clickAS.Play();
        yield return new WaitForSeconds(.05f);
        clickSound = true;
    }


    public IEnumerator BootUp()
    {

        // defaultScreen is hidden whether or not the boot animation plays.
        defaultScreen.SetActive(false);
        // With both test flags set, the boot and the login are skipped and the desktop appears at
        // once.
        if(TestingWatchTower.instance.skipBootUp == true && TestingWatchTower.instance.inTestMode == true)
        {

        }
        else
        {
            // Only these four sequences play the boot and ask for the password; in any other
            // sequence the computer goes straight to the desktop.
            if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1 || 
                GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq2 ||
                GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq5 || 
                GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq8 )
            {
                // Lowers the mixer's Ambience parameter to -15 for the boot; nothing in this class
                // raises it again.
                GameManager.instance.audioMixer.SetFloat("Ambience", -15);
                // atLogin is true when an earlier BootUp reached the login screen and never got
                // past it. In that case the animation is skipped and the login screen shows again.
                if(!atLogin)
                {
                    // The full animation takes about 10.5 s: 1.1 s to show the first parts, 2.8 s
                    // of prompt blinking, 2.0 s of the AZC message, 1.6 s for _1, 2.0 s for _2,
                    // then 1 s of blank screen.
                    yield return new WaitForSeconds(.5f);
                    bootUpParent.SetActive(true);
                    yield return new WaitForSeconds(.2f);

                    textBlock.gameObject.SetActive(true);
                    yield return new WaitForSeconds(.2f);

                    bar3.gameObject.SetActive(true);
                    yield return new WaitForSeconds(.2f);

                    cmdText.gameObject.SetActive(true);
                    yield return new WaitForSeconds(.4f);
                    // Switching between the text with and without the trailing underscore every
                    // 0.4 s makes the prompt blink three times.
                    cmdText.text = "Cmd>";
                    yield return new WaitForSeconds(.4f);
                    cmdText.text = "Cmd> _";
                    yield return new WaitForSeconds(.4f);
                    cmdText.text = "Cmd>";
                    yield return new WaitForSeconds(.4f);
                    cmdText.text = "Cmd> _";
                    yield return new WaitForSeconds(.4f);
                    cmdText.text = "Cmd>";
                    yield return new WaitForSeconds(.4f);
                    cmdText.text = "Cmd> _";
                    yield return new WaitForSeconds(.4f);
                    bootUpHeader.SetActive(false);
                    cmdText.gameObject.SetActive(false);
                    bar3.gameObject.SetActive(false);
                    textBlock.gameObject.SetActive(false);

                    yield return new WaitForSeconds(.4f);
                    azcText.gameObject.SetActive(true);
                    yield return new WaitForSeconds(.4f);
                    azcText.text = "initializing AZC...";
                    yield return new WaitForSeconds(.4f);
                    azcText.text = "initializing AZC..._";
                    yield return new WaitForSeconds(.4f);
                    azcText.text = "initializing AZC...";
                    yield return new WaitForSeconds(.4f);
                    azcText.gameObject.SetActive(false);

                    yield return new WaitForSeconds(.4f);
                    // _1 flashes twice, with a beep on the first flash; _2 flashes three times,
                    // with a beep on the second.
                    _1.gameObject.SetActive(true);
                    beepAS.Play();
                    yield return new WaitForSeconds(.4f);
                    _1.gameObject.SetActive(false);
                    yield return new WaitForSeconds(.4f);
                    _1.gameObject.SetActive(true);
                    yield return new WaitForSeconds(.4f);
                    _1.gameObject.SetActive(false);

                    startingRainbow.gameObject.SetActive(true);
                    _2.gameObject.SetActive(true);

                    yield return new WaitForSeconds(.4f);
                    _2.gameObject.SetActive(false);
                    yield return new WaitForSeconds(.4f);
                    _2.gameObject.SetActive(true);
                    beepAS.Play();
                    yield return new WaitForSeconds(.4f);
                    _2.gameObject.SetActive(false);
                    yield return new WaitForSeconds(.4f);
                    _2.gameObject.SetActive(true);
                    yield return new WaitForSeconds(.4f);
                    _2.gameObject.SetActive(false);
                    startingRainbow.gameObject.SetActive(false);

                    bootUpParent.SetActive(false);
                    yield return new WaitForSeconds(1f);



                    //login


                }
                // Login screen: the cursor is shown and tracked, and canGetup lets the player
                // leave before logging in. atLogin records that this point was reached.
                startUpParent.SetActive(true);
                inPassword = true;
                cursor.gameObject.SetActive(true);
                CursorSet();
                isDesktopOn = true;
                canGetup = true;
                atLogin = true;
                // Polls once per frame until PasswordEnter or the Enter key in Update sets
                // passwordEntered.
                while (!passwordEntered)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(.5f);
                // From here the player is kept at the desk. The desktop appears about 8.9 s after
                // a correct password: 0.5 + 1 + 5 of loading + 0.4 + 2.
                canGetup = false;
                atLogin = false;
                wrongPassword.SetActive(false);
                inputPassword.gameObject.SetActive(false);
                yield return new WaitForSeconds(1);
                loading.SetActive(true);
                yield return new WaitForSeconds(5f);
              
                cursor.gameObject.SetActive(true);
                startupAS.Play();
                yield return new WaitForSeconds(.4f);
                startUpParent.SetActive(false);

                yield return new WaitForSeconds(2);
            }
        }
      

        // Every path, including the skipped boot and the sequences without a login, meets here to
        // bring up the desktop.
        cursor.gameObject.SetActive(true);

        canGetup = true;
        bootUpDone = true;
        desktopParent.SetActive(true);

        CursorSet();
        isDesktopOn = true;
        yield return new WaitForSeconds(.5f);

        // After a 0.5 s pause the icons appear 0.05 s apart, so with 8 icons the last one shows
        // 0.35 s after the first.
        foreach(RectTransform icon in icons)
        {
            icon.gameObject.SetActive(true);
            yield return new WaitForSeconds(.05f);
        }
        // The greeting appears 1.5 s later, because ShowSmileText waits before it speaks.
        StartCoroutine(ShowSmileText(SmileyText.Startup));
    }

    public IEnumerator UpdateSystem()
    {
        // Hides every icon at once, shows updatedBG 0.1 s later, then reveals the icons again one
        // by one after another 0.5 s.
        foreach (RectTransform icon in icons)
        {
            icon.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(.1f);
        updatedBG.SetActive(true);
        yield return new WaitForSeconds(.5f);
        foreach (RectTransform icon in icons)
        {
            icon.gameObject.SetActive(true);
            yield return new WaitForSeconds(.05f);
        }
    }

    IEnumerator CapturePhoto()
    {
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // Reads the whole screen at its current size into the texture created in Start, resized
        // first to the screen as it is now.
        Rect regionToRead = new Rect(0, 0, Screen.width, Screen.height);

        // Resizes the texture to the current screen, so a window resized after Start is still
        // captured whole. The region starts at the bottom-left corner.
        screenCapture.Reinitialize(Screen.width, Screen.height);
        screenCapture.ReadPixels(regionToRead, 0, 0, false);
        // Apply uploads the pixels that were read, so the material shows the new capture rather
        // than the texture's previous contents.
        screenCapture.Apply();
        ApplyTexture();
    }

    /// <summary>
    /// Sets the capture both as the main texture and as _EmissionMap, so it also lights itself if
    /// the material's shader uses that map.
    /// </summary>
    void ApplyTexture()
    {
        screenMaterial.mainTexture = screenCapture;
        screenMaterial.SetTexture("_EmissionMap", screenCapture);
    }

    public void CheckSubmit()
    {
        // Void wrapper so the submit can be called as a plain method while the checks and delays
        // run as a coroutine.
        StartCoroutine(_CheckSubmit());
    }
    public IEnumerator _CheckSubmit()
    {
        // Outcome flags, ranked in this order: empty fields come before wrong numbers, and wrong
        // numbers come before a wrong weather choice.
        bool playError = false;
        bool showSub = false;
        bool showSubOnWrongWeather = false;

        //********************************Check if the values selected are empty*********************************
        if (temperatureInput.text == "")
        {
            playError = true;
            tempEmpty.SetActive(true);
        }
        else
        {
            tempEmpty.SetActive(false);
        }

        if (windSpeedInput.text == "")
        {
            playError = true;
            windEmpty.SetActive(true);
        }
        else
        {
            windEmpty.SetActive(false);
        }

        if (campersAssisted.text == "")
        {
            playError = true;
            campersAssistedEmpty.SetActive(true);
        }
        else
        {
            campersAssistedEmpty.SetActive(false);
        }

        if (reportedBy.text == "")
        {
            playError = true;
            reportedByEmpty.SetActive(true);
        }
        else
        {
            reportedByEmpty.SetActive(false);
        }
        //*******************************************************************************************************



        //****************************************Check for thr corrent value**************************************
        if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
        {
            // The typed text must exactly match the expected value's ToString output. With an
            // expected value of 68, "68" passes but "68.0" or " 68" does not.
            if (temperatureInput.text != GameManager.instance.watchTowerManager.seq1Temp.ToString() || windSpeedInput.text != GameManager.instance.watchTowerManager.seq1Wind.ToString())
            {
                showSub = true;
            }
            else if (weatherCondition.value != 2)  //The index in UI
            {
                showSubOnWrongWeather = true;
            }
            
        }
        else if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4)
        {
            if (temperatureInput.text != GameManager.instance.watchTowerManager.seq4Temp.ToString() || windSpeedInput.text != GameManager.instance.watchTowerManager.seq4Wind.ToString())
            {
                showSub = true;
            }
            else if (weatherCondition.value != 0)  //The index in UI
            {
                showSubOnWrongWeather = true;
            }
        }
        else if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6)
        {
            if (temperatureInput.text != GameManager.instance.watchTowerManager.seq6Temp.ToString() || windSpeedInput.text != GameManager.instance.watchTowerManager.seq6Wind.ToString())
            {
                showSub = true;
            }
            else if (weatherCondition.value != 3)  //The index in UI
            {
                showSubOnWrongWeather = true;
            }
        }
        //*********************************************************************************************************


        //************************************Add the values in the computer**************************************
        if (playError)
        {
            // Empty fields only play the error sound; the markers set above show which fields are
            // missing.
            errorAS.Play();

        }
        else if (showSub)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "MistakeReport"));
        }
        else if (showSubOnWrongWeather)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "RightWeatherCondition"));
        }
        else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
        {

            // Reached only when every check passed. Copies name, time, temperature, wind and
            // campers into that sequence's sheet.
            inputname.text = reportedBy.text;
            inputTime.text = time.text;  //fill the time 
            inputTemp.text = temperatureInput.text;
            inputWind.text = windSpeedInput.text;
            inputCampers.text = campersAssisted.text;
            
        }
        else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4)
        {
            inputnameSeq4.text = reportedBy.text;
            inputTimeSeq4.text = time.text;  //fill the time 
            inputTempSeq4.text = temperatureInput.text;
            inputWindSeq4.text = windSpeedInput.text;
            inputCampersSeq4.text = campersAssisted.text;
        }
        else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6)
        {
            inputnameSeq6.text = reportedBy.text;
            inputTimeSeq6.text = time.text;  //fill the time 
            inputTempSeq6.text = temperatureInput.text;
            inputWindSeq6.text = windSpeedInput.text;
            inputCampersSeq6.text = campersAssisted.text;
        }
        //*******************************************************************************************************
        
        //For delay
        yield return new WaitForSeconds(.2f);

        // The form closes after 0.2 s. The following 0.5 s wait lets its 0.2 s shrink finish
        // before the report pop-up opens.
        if (!playError && !showSub && !showSubOnWrongWeather)
        {

            //Close Form Window
            CloseFormWindow();
        }
        //For delay
        yield return new WaitForSeconds(.5f);

        if (!playError && !showSub && !showSubOnWrongWeather)
        {
            
            //Start the Connor radios
            if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
            {
                // reportDone makes later OpenFormWindow calls in Seq1 show the sheets instead of a
                // new form; seq4ReportDone and seq6ReportDone do the same in their sequences.
                GameManager.instance.watchTowerManager.reportDone = true;
                GameManager.instance.watchTowerManager.ConversationConnorFinal();
                OpenReportPopUpWindow();
            }
            else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4)
            {
                GameManager.instance.watchTowerManager.seq4ReportDone = true;
                // seq1Text is the pop-up's default text, so it is swapped for this sequence's own.
                seq1Text.SetActive(false);
                seq4Text.SetActive(true);
                OpenReportPopUpWindow();
            }
            else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6)
            {
                GameManager.instance.watchTowerManager.seq6ReportDone = true;
                seq1Text.SetActive(false);
                seq6Text.SetActive(true);
                OpenReportPopUpWindow();

                // If the Seq6 food step is already done, the wood storage can be used at once and
                // the downstairs blocker is removed.
                if(GameManager.instance.watchTowerManager.seq6FoodEaten == true)
                {
                    GameManager.instance.watchTowerManager.woodStorage.GetComponent<BoxCollider>().enabled = true;
                    GameManager.instance.watchTowerManager.canPickUpWood = true;
                    GameManager.instance.watchTowerManager.seq6DownstairsBlocker.SetActive(false);
                }
            }

            //For delay
            yield return new WaitForSeconds(.3f);

            //Show Sheets of the days
            if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
            {
                OpenSheetsWindow();
            }
            else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4)
            {
                OpenSheetsWindowSeq4();
            }
            else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6)
            {
                OpenSheetsWindowSeq6();
            }
        }

        
        
        //For delay
        yield return new WaitForSeconds(8f);

        //Its just a visual effect to fill the items of 8th row of the sheets of seq1
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
        {
            // The row only changes if the Seq1 sheets are still open 8 s later; closing them
            // sooner leaves row 8 blank.
            if (sheetsOpen && showSub == false && showSubOnWrongWeather == false)
            {
                row8Blank.SetActive(false);
                row8Updated.SetActive(true);
            }
        }

        
    }

    public void OpenFormWindow()
    {
        // The checks run in this order. Seq3 and Seq7 show a server pop-up instead. A sequence
        // whose report is done reopens its sheet. Only otherwise does a new form open.
        if (formOpen)
        {
            return;
        }
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq3)
        {
            // OpenServerDownPopUpWindow shows serverMismatchPopUpWindow under the
            // serverMismatchPopUpOpen flag.
            OpenServerDownPopUpWindow();
            return;
        }
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq7)
        {
            // OpenServerMismatchPopUpWindow shows serverDownPopUpWindow under the
            // serverDownPopUpOpen flag.
            OpenServerMismatchPopUpWindow();
            return;
        }




        if (GameManager.instance.watchTowerManager.reportDone && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
        {
            OpenSheetsWindow();
            return;
        }

        if (GameManager.instance.watchTowerManager.seq4ReportDone && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4)
        {
            OpenSheetsWindowSeq4();
            return;
        }

        if (GameManager.instance.watchTowerManager.seq6ReportDone && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6)
        {
            OpenSheetsWindowSeq6();
            return;
        }

        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
        {
            // Fills the date and time for this sequence. Each value ends in a zero-width space
            // (U+200B), which does not show on screen. In other sequences the fields keep their
            // previous text.
            formDate.text = "6/11/2002\u200B";
            formTime.text = "11:32 pm\u200B";
        }
        else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4)
        {
            Debug.Log("Date changed");
            formDate.text = "6/12/2002\u200B";
            formTime.text = "9:07 pm\u200B";
        }
        else if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6)
        {
            formDate.text = "6/13/2002\u200B";
            formTime.text = "8:34 pm\u200B";
        }

        formOpen = true;
        formWindow.SetActive(true);
        formWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        // Grows from 40% to full size in 0.2 s.
        formWindow.transform.DOScale(1, .2f);


        // The first radio conversation starts only on the first form open in Seq1. canGetup is
        // cleared so the player stays at the desk for it.
        if (GameManager.instance.watchTowerManager.firstRadioConversationDone == false && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
        {
            GameManager.instance.watchTowerManager.firstRadioConversationDone = true;
            GameManager.instance.watchTowerManager.ConversationConnor();
            canGetup = false;

        }
        // Every new form, not only the first, triggers the Report line.
        StartCoroutine(ShowSmileText(SmileyText.Report));
    }

    public void CloseFormWindow()
    {
        if (!formOpen)
        {
            return;
        }

        formOpen = false;
        formWindow.transform.localScale = new Vector3(1, 1, 1);
        // DisableForm deactivates the window only after the 0.2 s shrink.
        formWindow.transform.DOScale(.4f, .2f).OnComplete(DisableForm);
    }

    public void OpenSheetsWindow()
    {
        if (sheetsOpen)
        {
            return;
        }

        sheetsOpen = true;
        sheetsWindow.SetActive(true);
        sheetsWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        sheetsWindow.transform.DOScale(1, .2f);
    }

    public void CloseSheetsWindow()
    {
        if (!sheetsOpen)
        {
            return;
        }

        sheetsOpen = false;
        sheetsWindow.transform.localScale = new Vector3(1, 1, 1);
        sheetsWindow.transform.DOScale(.4f, .2f).OnComplete(DisableSheets);
    }

    public void OpenSheetsWindowSeq4()
    {
        if (sheetsOpenSeq4)
        {
            return;
        }

        sheetsOpenSeq4 = true;
        sheetsWindowSeq4.SetActive(true);
        sheetsWindowSeq4.transform.localScale = new Vector3(.4f, .4f, .4f);
        sheetsWindowSeq4.transform.DOScale(1, .2f);
    }

    public void CloseSheetsWindowSeq4()
    {
        if (!sheetsOpenSeq4)
        {
            return;
        }

        sheetsOpenSeq4 = false;
        sheetsWindowSeq4.transform.localScale = new Vector3(1, 1, 1);
        sheetsWindowSeq4.transform.DOScale(.4f, .2f).OnComplete(DisableSheetsSeq4);
    }

    public void OpenSheetsWindowSeq6()
    {
        if (sheetsOpenSeq6)
        {
            return;
        }

        sheetsOpenSeq6 = true;
        sheetsWindowSeq6.SetActive(true);
        sheetsWindowSeq6.transform.localScale = new Vector3(.4f, .4f, .4f);
        sheetsWindowSeq6.transform.DOScale(1, .2f);
    }

    public void CloseSheetsWindowSeq6()
    {
        if (!sheetsOpenSeq6)
        {
            return;
        }

        sheetsOpenSeq6 = false;
        sheetsWindowSeq6.transform.localScale = new Vector3(1, 1, 1);
        sheetsWindowSeq6.transform.DOScale(.4f, .2f).OnComplete(DisableSheetsSeq6);
    }

    public void OpenReportPopUpWindow()
    {
        if (reportPopUpOpen)
        {
            return;
        }

        // Plays the submit sound on open; a second call while the pop-up is open returns early, so
        // the sound never doubles.
        formSubmittedAS.Play();
        reportPopUpOpen = true;
        reportPopUpWindow.SetActive(true);
        reportPopUpWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        reportPopUpWindow.transform.DOScale(1, .2f);
    }

    public void CloseReportPopUpWindow()
    {
        if (!reportPopUpOpen)
        {
            return;
        }

        reportPopUpOpen = false;
        reportPopUpWindow.transform.localScale = new Vector3(1, 1, 1);
        reportPopUpWindow.transform.DOScale(.4f, .2f).OnComplete(DisableReportPopUp);
    }

    /// <summary>
    /// Shows serverDownPopUpWindow under serverDownPopUpOpen; OpenFormWindow calls it in Seq7.
    /// CloseServerDownPopUpWindow checks the same flag and hides this window through
    /// DisableServerMismatchPopUp.
    /// </summary>
    public void OpenServerMismatchPopUpWindow()
    {
        if (serverDownPopUpOpen)
        {
            return;
        }

        errorAS.Play();

        serverDownPopUpOpen = true;
        serverDownPopUpWindow.SetActive(true);
        serverDownPopUpWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        serverDownPopUpWindow.transform.DOScale(1, .2f);
    }

    /// <summary>
    /// Checks serverMismatchPopUpOpen and shrinks serverMismatchPopUpWindow, the window
    /// OpenServerDownPopUpWindow shows. DisableServerDownPopUp deactivates it when the shrink ends.
    /// </summary>
    public void CloseServerMismatchPopUpWindow()
    {
        if (!serverMismatchPopUpOpen)
        {
            return;
        }

        serverMismatchPopUpOpen = false;
        serverMismatchPopUpWindow.transform.localScale = new Vector3(1, 1, 1);
        serverMismatchPopUpWindow.transform.DOScale(.4f, .2f).OnComplete(DisableServerDownPopUp);
    }

    /// <summary>
    /// Shows serverMismatchPopUpWindow under serverMismatchPopUpOpen; OpenFormWindow calls it in
    /// Seq3. Both open methods play the error sound.
    /// </summary>
    public void OpenServerDownPopUpWindow()
    {
        if (serverMismatchPopUpOpen)
        {
            return;
        }

        errorAS.Play();

        serverMismatchPopUpOpen = true;
        serverMismatchPopUpWindow.SetActive(true);
        serverMismatchPopUpWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        serverMismatchPopUpWindow.transform.DOScale(1, .2f);
    }

    public void CloseServerDownPopUpWindow()
    {
        if (!serverDownPopUpOpen)
        {
            return;
        }

        serverDownPopUpOpen = false;
        serverDownPopUpWindow.transform.localScale = new Vector3(1, 1, 1);
        serverDownPopUpWindow.transform.DOScale(.4f, .2f).OnComplete(DisableServerMismatchPopUp);
    }

    public void OpenMapWindow()
    {
        if (mapViewerOpen)
        {
            return;
        }

        mapViewerOpen = true;
        mapViewerWindow.SetActive(true);
        mapViewerWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        mapViewerWindow.transform.DOScale(1, .2f);
        StartCoroutine(ShowSmileText(SmileyText.Map));
    }

    public void CloseDriveWindow()
    {
        if (!driveOpen)
        {
            return;
        }

        driveOpen = false;
        driveWindow.transform.localScale = new Vector3(1, 1, 1);
        // DisableDrive deactivates the drive window after the 0.2 s shrink.
        driveWindow.transform.DOScale(.4f, .2f).OnComplete(DisableDrive);
    }

    public void OpenDriveWindow()
    {
        if (driveOpen)
        {
            return;
        }
        driveOpen = true;
        driveWindow.SetActive(true);
        driveWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        driveWindow.transform.DOScale(1, .2f);
    }

    public void CloseMapWindow()
    {
        if (!mapViewerOpen)
        {
            return;
        }

        mapViewerOpen = false;
        mapViewerWindow.transform.localScale = new Vector3(1, 1, 1);
        mapViewerWindow.transform.DOScale(.4f, .2f).OnComplete(DisableMap);
    }

    public void OpenTerminalWindow()
    {
        if (terminalOpen)
        {
            return;
        }

        terminalOpen = true;
        terminalWindow.SetActive(true);
        terminalWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        terminalWindow.transform.DOScale(1, .2f);
        // The console opens at once, while the window is still growing.
        consoleManager.OpenConsole();
        StartCoroutine(ShowSmileText(SmileyText.Console));
    }

    public void CloseTerminalWindow()
    {
        if (!terminalOpen)
        {
            return;
        }

        terminalOpen = false;
        terminalWindow.transform.localScale = new Vector3(1, 1, 1);
        terminalWindow.transform.DOScale(.4f, .2f).OnComplete(DisableTerminal);
        // ResetConsole runs at once, before the shrink finishes.
        consoleManager.ResetConsole();
    }

    public void OpenVideoWindow()
    {
        if (videoWindowOpen)
        {
            return;
        }

        videoWindowOpen = true;
        videoWindow.SetActive(true);
        videoWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        // Playback waits until the 0.2 s grow finishes, since StartVideo is the tween's completion
        // callback.
        videoWindow.transform.DOScale(1, .2f).OnComplete(StartVideo);
    }

    public void StartVideo()
    {
        PlayVideo();
        // StartVideo sets the same image colour, sprites and flag as PlayVideo.
        videoOpen = true;
        videoImage.color = Color.white;
        playVideo.sprite = playClicked;
        stopVideoButton.sprite = stopNotClicked;
        pauseVideoButton.sprite = pauseNotClicked;
    }

    public void CloseVideoWindow()
    {
        if (!videoWindowOpen)
        {
            return;
        }

        videoWindowOpen = false;
        videoWindow.transform.localScale = new Vector3(1, 1, 1);
        videoWindow.transform.DOScale(.4f, .2f).OnComplete(DisableVideo);
    }

    public void DisableVideo()
    {
        videoWindow.SetActive(false);
        // Blacks out the image once the window has shrunk; StartVideo turns it white again after
        // the next opening finishes growing.
        videoImage.color = Color.black;
    }

    public void PlayVideo()
    {
        videoPlayer.Play();
        videoImage.color = Color.white;
        playVideo.sprite = playClicked;
        stopVideoButton.sprite = stopNotClicked;
        pauseVideoButton.sprite = pauseNotClicked;
        // Turns slider syncing back on after StopVideo had turned it off.
        videoOpen = true;
    }

    public void PauseVideo()
    {
        // videoOpen stays true, so Update keeps the slider on the paused frame.
        videoPlayer.Pause();
        playVideo.sprite = playNotClicked;
        stopVideoButton.sprite = stopNotClicked;
        pauseVideoButton.sprite = pauseClicked;
    }

    public void StopVideo()
    {
        videoPlayer.Stop();
        // Clearing videoOpen stops Update from syncing, so the slider reset to 0 below is not
        // overwritten.
        videoOpen = false;
        videoImage.color = Color.black;
        playVideo.sprite = playNotClicked;
        stopVideoButton.sprite = stopClicked;
        pauseVideoButton.sprite = pauseNotClicked;
        videoSlider.value = 0;
    }

    public void ChangeVideoVolume()
    {
        // Sets the volume of audio track 0 to the slider value; VideoPlayer volumes run from 0 to
        // 1.
        videoPlayer.SetDirectAudioVolume(0, volumeSlider.value);
    }

    public void DisableForm()
    {
        // Tween callback: it only deactivates the window, because the flag was cleared when the
        // shrink began. The other Disable methods work the same way.
        formWindow.SetActive(false);
    }

    public void DisableSheets()
    {
        sheetsWindow.SetActive(false);
    }

    public void DisableReportPopUp()
    {
        reportPopUpWindow.SetActive(false);
    }

    public void DisableTerminal()
    {
        terminalWindow.SetActive(false);
    }

    public void DisableMap()
    {
        mapViewerWindow.SetActive(false);
    }
    public void DisableDrive()
    {
        driveWindow.SetActive(false);
    }

    public void DisableZombieGameWindow()
    {
        zombiePopUpWindow.SetActive(false);
    }

    public void DisableServerMismatchPopUp()
    {
        // Deactivates serverDownPopUpWindow; CloseServerDownPopUpWindow uses it as its callback.
        serverDownPopUpWindow.SetActive(false);
    }

    public void DisableServerDownPopUp()
    {
        // Deactivates serverMismatchPopUpWindow; CloseServerMismatchPopUpWindow uses it as its
        // callback.
        serverMismatchPopUpWindow.SetActive(false);
    }

    public void DisableSheetsSeq4()
    {
        sheetsWindowSeq4.SetActive(false);
    }

    public void DisableSheetsSeq6()
    {
        sheetsWindowSeq6.SetActive(false);
    }

    public void OpenZombieGameWindow()
    {
        if (zombiePopUpOpen)
        {
            return;
        }

        zombiePopUpOpen = true;
        zombiePopUpWindow.SetActive(true);
        zombiePopUpWindow.transform.localScale = new Vector3(.4f, .4f, .4f);
        // The scene load starts only when the 0.2 s grow completes, through OpenZombie.
        zombiePopUpWindow.transform.DOScale(1, .2f).OnComplete(OpenZombie);
        StartCoroutine(ShowSmileText(SmileyText.Minigame));

        // canGetup stays false until _OpenZombie finishes loading, so the player cannot leave
        // while the scene loads.
        canGetup = false;

    }

    public void CloseZombieGameWindow()
    {
        if (!zombiePopUpOpen)
        {
            return;
        }

        zombiePopUpOpen = false;
        zombiePopUpWindow.transform.localScale = new Vector3(1, 1, 1);
        zombiePopUpWindow.transform.DOScale(.4f, .2f).OnComplete(DisableZombieGameWindow);

        // The minigame scene starts unloading at once, while the window is still shrinking.
        // ShowCursor then gives mouse control back to the computer.
        CloseZombie();
        ShowCursor();
    }

    public void OpenZombie()
    {
        StartCoroutine(_OpenZombie());
    }
    public IEnumerator _OpenZombie()
    {

        // Loads additively so the main scene stays loaded, and polls once per frame until the load
        // is done.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Zombie Game", LoadSceneMode.Additive);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        GameManager.instance.uIManager.computerManager.blackScreen.gameObject.SetActive(false);


        // Makes the minigame the active scene, so new objects and that scene's lighting settings
        // belong to it.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Zombie Game"));

        // Turns off GameManager's volume while the minigame runs; CloseZombie turns it back on.
        GameManager.instance.volume.enabled = false;


        // Uses MinigameManager.instance right after the load, so the loaded scene must have set it
        // by now.
        MinigameManager.instance.ExitFullScreen();

        zombieFocused = true;


        playButton.SetActive(true);
        exitButton.SetActive(true);
        // Shows the play and exit buttons; the play-again button stays hidden until it is needed.
        playAgain.SetActive(false);

        canGetup = true;


    }

    public void CloseZombie()
    {
        // The unload is not awaited; the lines after it run in the same frame.
        SceneManager.UnloadSceneAsync("Zombie Game");
        
        GameManager.instance.volume.enabled = true;
        GameManager.instance.uIManager.computerManager.blackScreen.gameObject.SetActive(true);
    }

    public void ZombieFullScreen()
    {
        zombieFullScreen = true;
        // Hides the whole computer canvas and hands input to the minigame's first-person
        // controller.
        parentCanvas.gameObject.SetActive(false);
        MinigameManager.instance.FullScreen();
        MinigameManager.instance.firstPersonController.enabled = true;
    }

    public void ShowCursor()
    {
        // Gives control back to the mouse: the cursor canvas returns and the first-person
        // controller stops.
        zombieFocused = false;
        cursorCanvas.gameObject.SetActive(true);
        MinigameManager.instance.firstPersonController.enabled = false;
    }

    public void HideCursor()
    {
        // Does nothing while the minigame's menu is up, so the cursor stays free there.
        if (MinigameManager.instance.inMenu == false)
        {
            zombieFocused = true;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            cursorCanvas.gameObject.SetActive(false);
            MinigameManager.instance.firstPersonController.enabled = true;
            Debug.Log("hide cursor");
        }
    }

    public void EnterPlay()
    {
        Debug.Log("Enter Play");
        // Hover handlers for the minigame's buttons: they only toggle highlight icons, and the
        // null checks make them do nothing when no minigame is loaded.
        if (MinigameManager.instance != null)
        {
            MinigameManager.instance.playGameIcon.enabled = true;
        }
    }
    public void ExitPlay()
    {
        if (MinigameManager.instance != null)
        {
            MinigameManager.instance.playGameIcon.enabled = false;
        }
    }


    public void Play()
    {
        if (MinigameManager.instance != null)
        {
            // Starting a run hides all three overlay buttons and the cursor canvas; Restart does
            // the same after RestartGame.
            MinigameManager.instance.StartGame();
            playButton.SetActive(false);
            exitButton.SetActive(false);
            playAgain.SetActive(false);
            cursorCanvas.gameObject.SetActive(false);
        }
    }



    public void EnterExit()
    {
        if (MinigameManager.instance != null)
        {
            MinigameManager.instance.exitIcon.enabled = true;
        }
    }
    public void ExitExit()
    {
        if (MinigameManager.instance != null)
        {
            MinigameManager.instance.exitIcon.enabled = false;
        }
    }

    public void EnterPlayAgain()
    {
        if (MinigameManager.instance != null)
        {
            MinigameManager.instance.playAgainIcon.enabled = true;
        }
    }
    public void ExitPlayAgain()
    {
        if (MinigameManager.instance != null)
        {
            MinigameManager.instance.playAgainIcon.enabled = false;
        }
    }
    public void Restart()
    {
        if (MinigameManager.instance != null)
        {
            MinigameManager.instance.RestartGame();
            playButton.SetActive(false);
            exitButton.SetActive(false);
            playAgain.SetActive(false);
            cursorCanvas.gameObject.SetActive(false);
        }
    }

    public void PasswordEnter()
    {
        // Same check as the Enter key in Update, but with no inPassword check, so it acts whenever
        // it is called.
        if (inputPassword.text == "ironbark11")
        {
            passwordEntered = true;
            inPassword = false;
            pingAS.Play();
        }
        else
        {
            wrongPassword.SetActive(true);
            errorAS.Play();
        }
    }

    //Episode 6

    public void OpenVideoWindowPlant()
    {
        // The three Episode 6 video windows follow one pattern. Each has its own VideoController,
        // which starts when the grow tween ends. Its image is blacked out in the Disable callback
        // when the shrink ends.
        if (videoWindowPlantOpen)
        {
            return;
        }

        videoWindowPlantOpen = true;
        videoWindowPlant.SetActive(true);
        videoWindowPlant.transform.localScale = new Vector3(.4f, .4f, .4f);
        videoWindowPlant.transform.DOScale(1, .2f).OnComplete(videoControllerPlant.StartVideo);
    }

    public void CloseVideoWindowPlant()
    {
        if (!videoWindowPlantOpen)
        {
            return;
        }

        videoWindowPlantOpen = false;
        videoWindowPlant.transform.localScale = new Vector3(1, 1, 1);
        videoWindowPlant.transform.DOScale(.4f, .2f).OnComplete(DisableVideoPlant);
    }

    public void DisableVideoPlant()
    {
        videoWindowPlant.SetActive(false);
        // Blacks out the controller's image so the next opening starts dark until StartVideo runs.
        videoControllerPlant.videoImage.color = Color.black;
    }

    public void OpenVideoWindowRoss()
    {
        if (videoWindowRossOpen)
        {
            return;
        }

        videoWindowRossOpen = true;
        videoWindowRoss.SetActive(true);
        videoWindowRoss.transform.localScale = new Vector3(.4f, .4f, .4f);
        videoWindowRoss.transform.DOScale(1, .2f).OnComplete(videoControllerRoss.StartVideo);
    }

    public void CloseVideoWindowRoss()
    {
        if (!videoWindowRossOpen)
        {
            return;
        }

        videoWindowRossOpen = false;
        videoWindowRoss.transform.localScale = new Vector3(1, 1, 1);
        videoWindowRoss.transform.DOScale(.4f, .2f).OnComplete(DisableVideoRoss);
    }

    public void DisableVideoRoss()
    {
        videoWindowRoss.SetActive(false);
        videoControllerRoss.videoImage.color = Color.black;
    }

    public void OpenVideoWindowCat()
    {
        if (videoWindowCatOpen)
        {
            return;
        }

        videoWindowCatOpen = true;
        videoWindowCat.SetActive(true);
        videoWindowCat.transform.localScale = new Vector3(.4f, .4f, .4f);
        videoWindowCat.transform.DOScale(1, .2f).OnComplete(videoControllerCat.StartVideo);
    }

    public void CloseVideoWindowCat()
    {
        if (!videoWindowCatOpen)
        {
            return;
        }

        videoWindowCatOpen = false;
        videoWindowCat.transform.localScale = new Vector3(1, 1, 1);
        videoWindowCat.transform.DOScale(.4f, .2f).OnComplete(DisableVideoCat);
    }

    public void DisableVideoCat()
    {
        videoWindowCat.SetActive(false);
        videoControllerCat.videoImage.color = Color.black;
    }


    public void ZoomOut()
    {
        // 0.25 is exact in binary floating point, so the steps never drift. Example: 1.25 goes to
        // 1.0, and the next ZoomOut is refused.
        if (zoomValue > 1)
        {
            zoomValue -= 0.25f;
            // Only x and y scale; z stays 1.
            mapContent.localScale = new Vector3(zoomValue, zoomValue, 1);
        }
    }

    public void ZoomIn()
    {
        // Example: 1.75 + 0.25 lands exactly on 2, and the next ZoomIn is refused.
        if (zoomValue < 2)
        {
            zoomValue += 0.25f;
            mapContent.localScale = new Vector3(zoomValue, zoomValue, 1);
        }
    }

    public ConsoleManager consoleManager;
    public GameObject updatedBG;

    [Header("Restart Variables")]
    public GameObject defaultScreen;
    public GameObject passwordTextField;
    public TMP_InputField inputPassword;
    public GameObject wrongPassword;
    public bool inPassword;
    public bool passwordEntered;
    /// <summary>
    /// Every window that ResetComputer deactivates. A window left out of this array stays visible
    /// after a reset even though its flag is cleared.
    /// </summary>
    public GameObject[] allWindows;
    public bool atLogin;
    public bool canManuallyExitFromComputer;

    [Header("Sequence 6 Variables")]
    public GameObject videoWindowPlant;
    public VideoController videoControllerPlant;
    bool videoWindowPlantOpen = false;

    public GameObject videoWindowRoss;
    public VideoController videoControllerRoss;
    bool videoWindowRossOpen = false;

    public GameObject videoWindowCat;
    public VideoController videoControllerCat;
    bool videoWindowCatOpen = false;

    public GameObject driveWindow;
    bool driveOpen = false;

    public RectTransform mapContent;



    /// <summary>
    /// Hides every listed window at once, without tweens, and clears every open flag so each Open
    /// method works again. It does not touch achTriggered, canGetup, isDesktopOn or the sheet
    /// contents.
    /// </summary>
    public void ResetComputer()
    {
        foreach (GameObject window in allWindows)
        {
            window.SetActive(false);
        }

        zombiePopUpOpen = false;

        formOpen = false;

        mapViewerOpen = false;

        terminalOpen = false;

        sheetsOpenSeq4 = false;

        sheetsOpenSeq6 = false;

        sheetsOpen = false;

        serverMismatchPopUpOpen = false;

        serverDownPopUpOpen = false;

        reportPopUpOpen = false;

        videoOpen = false;

        videoWindowOpen = false;

        videoWindowPlantOpen = false;

        videoWindowRossOpen = false;

        videoWindowCatOpen = false;

        driveOpen = false;

        // Clearing atLogin makes the next BootUp play the full boot animation again, and clearing
        // bootUpDone and passwordEntered makes the next sit-down boot and ask for the password.
        atLogin = false;

        bootUpDone = false;

        passwordEntered = false;
    }



}
