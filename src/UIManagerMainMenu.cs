/*
 * Runs the main menu: a fade-in from black, sliding panels, a camera that eases between two
 * viewpoints, chapter buttons unlocked from saved progress, and scene loads that first write flags
 * to PlayerPrefs. Start records each panel's resting anchored position before anything moves. Each
 * show method tweens panels to those recorded spots or to the ...ToPos targets, and BackToMainMenu
 * tweens all of them home. The show methods and BackToMainMenu also set isCamPos2, which Update
 * reads every frame to pick the camera's lerp target. An OpenOptions flag in PlayerPrefs makes the
 * menu start directly on the options view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using System.Collections;
public class UIManagerMainMenu : MonoBehaviour
{
    /// <summary>
    /// The ...ToPos transforms are never moved here; only their anchoredPosition is read, as the
    /// target that the matching panel slides to.
    /// </summary>
    public RectTransform f2fintroPanel;
    public RectTransform f2fintroPanelToPos;
    public RectTransform mmButtonsPanel;
    public RectTransform mmButtonsPanelToPos;
    public RectTransform episodesPanel;
    public RectTransform episodeInfoPanel;
    public RectTransform creditsPanel;
    public RectTransform savedPanel;
    public RectTransform optionsPanel;
    /// <summary>
    /// Resting positions recorded in Start before any tween runs. BackToMainMenu returns each panel
    /// to these, and the show methods reuse the button and intro spots as the places a new panel
    /// slides into.
    /// </summary>
    private Vector2 mmButtonsPaneliPos;
    private Vector2 f2fintroPaneliPos;
    private Vector2 episodesPaneliPos;
    private Vector2 episodesInfoPaneliPos;
    private Vector2 creditsPaneliPos;
    private Vector2 savedPaneliPos;
    private Vector2 optionsPaneliPos;
    private bool f2fintroPanelDowning;
    private bool mmButtonsPanelDowning;
    private bool episodesPanelShow;
    private bool episodeInfoPanelShow;
    private bool creditsPanelShow;
    private bool savedPanelShow;
    private bool optionsPanelShow;

    public Transform camPos1;
    public Transform camPos2;
    /// <summary>
    /// Chooses which camera viewpoint Update eases toward each frame; false targets camPos1.
    /// </summary>
    private bool isCamPos2;
    public GameObject mainCamera;

    /// <summary>
    /// Per-second lerp rate for the camera, not a tween duration; the panel tweens use a fixed 1.2
    /// seconds.
    /// </summary>
    public float uiSpeed = 3f;

    public Image blackPanel;
    public Image blackPanelOver;
    /// <summary>
    /// Dim level for the backdrop while a sub-panel is open; Start also applies it directly when it
    /// opens on the options view.
    /// </summary>
    public float blackPanelAlpha = 0.5f;
    public float blackPanelSpeed;
    public GameObject loadingText;

    public PostProcessVolume volume;
    private ColorGrading colorGrading;

    public GameObject billyLoadSaved;
    public GameObject firstNightLoadSaved;
    public GameObject smokeWoodsNightLoadSaved;
    public GameObject seq4LoadSaved;
    public GameObject somethingStrangeLoadSaved;
    public GameObject lostHikerLoadSaved;
    public GameObject abandonedLoadSaved;

    public AudioMixer audioMixer;
    private void Start()
    {
        // StartCoroutine runs FadeIn up to its first yield at once, so both overlays are already
        // opaque before the rest of Start runs.
        StartCoroutine(FadeIn());

        // These must be read before any tween or the OpenOptions branch moves a panel, or the
        // recorded home positions would be wrong.
        mmButtonsPaneliPos = mmButtonsPanel.anchoredPosition;
        f2fintroPaneliPos = f2fintroPanel.anchoredPosition;
        episodesInfoPaneliPos = episodeInfoPanel.anchoredPosition;
        episodesPaneliPos = episodesPanel.anchoredPosition;
        creditsPaneliPos = creditsPanel.anchoredPosition;
        savedPaneliPos = savedPanel.anchoredPosition;
        optionsPaneliPos = optionsPanel.anchoredPosition;
        loadingText.SetActive(false);

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        // PlayerPrefs.GetFloat returns 0 for a missing key, so with no saved setting the w
        // component of gamma is set to 0.
        volume.profile.TryGetSettings(out colorGrading);
        colorGrading.gamma.value = new Vector4(colorGrading.gamma.value.x, colorGrading.gamma.value.y, colorGrading.gamma.value.z, PlayerPrefs.GetFloat("GammaCorrection"));
        // Puts the options view in place with no animation and snaps the camera to camPos2, so
        // Update's lerp has nothing left to move.
        if(PlayerPrefs.GetInt("OpenOptions") == 1)
        {
            
            optionsPanel.anchoredPosition = mmButtonsPaneliPos;
            mmButtonsPanel.anchoredPosition = mmButtonsPanelToPos.anchoredPosition;
            isCamPos2 = true;
            blackPanel.color = new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, blackPanelAlpha);
            mainCamera.transform.position = camPos2.position;
            mainCamera.transform.localRotation = camPos2.localRotation;

        }

        // Cleared straight away so the options view opens only on the first menu load after the
        // flag was set.
        PlayerPrefs.SetInt("OpenOptions", 0);
        // Each chapter's load button is shown when that chapter or any later one is flagged, so
        // progress unlocks every earlier chapter. For example, with only Seq4 = 1 the first four
        // buttons show and the last three stay hidden. Missing keys read as 0.
        if (PlayerPrefs.GetInt("Billy") == 1 || PlayerPrefs.GetInt("FirstNight") == 1 || PlayerPrefs.GetInt("SmokeWoods") == 1 || PlayerPrefs.GetInt("Seq4") == 1 || PlayerPrefs.GetInt("SomethingStrange") == 1 || PlayerPrefs.GetInt("LostHiker") == 1 || PlayerPrefs.GetInt("Abandoned") == 1)
        {
            billyLoadSaved.SetActive(true);
        }
        if(PlayerPrefs.GetInt("FirstNight") == 1 || PlayerPrefs.GetInt("SmokeWoods") == 1 || PlayerPrefs.GetInt("Seq4") == 1 || PlayerPrefs.GetInt("SomethingStrange") == 1 || PlayerPrefs.GetInt("LostHiker") == 1 || PlayerPrefs.GetInt("Abandoned") == 1)
        {
            firstNightLoadSaved.SetActive(true);
        }
        if (PlayerPrefs.GetInt("SmokeWoods") == 1 || PlayerPrefs.GetInt("Seq4") == 1 || PlayerPrefs.GetInt("SomethingStrange") == 1 || PlayerPrefs.GetInt("LostHiker") == 1 || PlayerPrefs.GetInt("Abandoned") == 1)
        {
            smokeWoodsNightLoadSaved.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Seq4") == 1 || PlayerPrefs.GetInt("SomethingStrange") == 1 || PlayerPrefs.GetInt("LostHiker") == 1 || PlayerPrefs.GetInt("Abandoned") == 1)
        {
            seq4LoadSaved.SetActive(true);
        }
        if (PlayerPrefs.GetInt("SomethingStrange") == 1 || PlayerPrefs.GetInt("LostHiker") == 1 || PlayerPrefs.GetInt("Abandoned") == 1)
        {
            somethingStrangeLoadSaved.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LostHiker") == 1 || PlayerPrefs.GetInt("Abandoned") == 1)
        {
            lostHikerLoadSaved.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Abandoned") == 1)
        {
            abandonedLoadSaved.SetActive(true);
        }
        // Test mode shows every chapter button whatever the saved flags say.
        if (TestingMainMenu.instance.inTestMode)
        {
            billyLoadSaved.SetActive(true);
            firstNightLoadSaved.SetActive(true);
            smokeWoodsNightLoadSaved.SetActive(true);
            seq4LoadSaved.SetActive(true);
            somethingStrangeLoadSaved.SetActive(true);
            lostHikerLoadSaved.SetActive(true);
            abandonedLoadSaved.SetActive(true);
        }
        // Resets both exposed mixer parameters to 0 each time the menu starts.
        audioMixer.SetFloat("Game", 0);
        audioMixer.SetFloat("Ambience", 0);
    }

    /// <summary>
    /// Both overlays jump to full black and then tween to transparent over 1.5 seconds. The wait
    /// matches the tween, so the overlays are disabled only once they are invisible.
    /// </summary>
    public IEnumerator FadeIn()
    {
        blackPanel.gameObject.SetActive(true);
        blackPanel.color = new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 1);
        blackPanel.DOColor(new Color(blackPanel.color.r, blackPanel.color.g, blackPanel.color.b, 0), 1.5f);
        blackPanelOver.gameObject.SetActive(true);
        blackPanelOver.color = new Color(blackPanelOver.color.r, blackPanelOver.color.g, blackPanelOver.color.b, 1);
        blackPanelOver.DOColor(new Color(blackPanelOver.color.r, blackPanelOver.color.g, blackPanelOver.color.b, 0), 1.5f);
        yield return new WaitForSeconds(1.5f);
        blackPanel.gameObject.SetActive(false);
        blackPanelOver.gameObject.SetActive(false);
    }

    void Update()
    {
        if(isCamPos2 == true)
        {
            CamPos2();
        }
        else
        {
            CamPos1();
        }
    }

    /// <summary>
    /// Moves a uiSpeed * deltaTime fraction of the remaining gap each frame. At 3 and 60 fps that
    /// is 3 * 0.0167 ≈ 0.05, so the camera slows as it nears camPos2 and has no fixed end time.
    /// Lerp clamps the fraction to 1, so a frame longer than 1/uiSpeed seconds snaps it straight
    /// there.
    /// </summary>
    void CamPos2()
    {
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, camPos2.position, uiSpeed * Time.deltaTime);
        mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, camPos2.localRotation, uiSpeed * Time.deltaTime);
    }
    /// <summary>
    /// Same easing as CamPos2, toward camPos1.
    /// </summary>
    void CamPos1()
    {
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, camPos1.position, uiSpeed * Time.deltaTime);
        mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, camPos1.localRotation, uiSpeed * Time.deltaTime);
    }

    /// <summary>
    /// The episode list slides into the buttons' home spot and the info panel into the intro
    /// panel's home spot, while those two panels leave for their ...ToPos targets.
    /// </summary>
    public void EpisodePanelShow()
    {
        episodesPanel.DOAnchorPos(mmButtonsPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        f2fintroPanel.DOAnchorPos(f2fintroPanelToPos.anchoredPosition, 1.2f).SetEase(Ease.InOutCirc);
        mmButtonsPanel.DOAnchorPos(mmButtonsPanelToPos.anchoredPosition, 1.2f).SetEase(Ease.InOutCirc);
        episodeInfoPanel.DOAnchorPos(f2fintroPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        // The third argument ignores time scale, so the dimming runs even if the game is paused.
        blackPanel.CrossFadeAlpha(blackPanelAlpha, blackPanelSpeed, true);
        isCamPos2 = true;

    }
    /// <summary>
    /// Tweens every panel to its Start position and clears the view flags, so it works from any
    /// sub-view.
    /// </summary>
    public void BackToMainMenu()
    {
        episodesPanel.DOAnchorPos(episodesPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        f2fintroPanel.DOAnchorPos(f2fintroPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        mmButtonsPanel.DOAnchorPos(mmButtonsPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        episodeInfoPanel.DOAnchorPos(episodesInfoPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        blackPanel.CrossFadeAlpha(blackPanelAlpha, blackPanelSpeed, true);
        creditsPanel.DOAnchorPos(creditsPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        optionsPanel.DOAnchorPos(optionsPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        savedPanel.DOAnchorPos(savedPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        mmButtonsPanelDowning = false;
        f2fintroPanelDowning = false;
        episodesPanelShow = false;
        episodeInfoPanelShow = false;
        creditsPanelShow = false;
        isCamPos2 = false;
        savedPanelShow = false;
        optionsPanelShow = false;
        blackPanel.CrossFadeAlpha(0, blackPanelSpeed, true);
    }
    public void CreditsPanelShow()
    {
        creditsPanel.DOAnchorPos(mmButtonsPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        f2fintroPanel.DOAnchorPos(f2fintroPanelToPos.anchoredPosition, 1.2f).SetEase(Ease.InOutCirc);
        mmButtonsPanel.DOAnchorPos(mmButtonsPanelToPos.anchoredPosition, 1.2f).SetEase(Ease.InOutCirc);
        isCamPos2 = true;
        blackPanel.CrossFadeAlpha(blackPanelAlpha, blackPanelSpeed, true);
    }

    /// <summary>
    /// Unlike the episode and credits views, this leaves the intro panel where it is.
    /// </summary>
    public void OptionsPanelShow()
    {
        optionsPanel.DOAnchorPos(mmButtonsPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        mmButtonsPanel.DOAnchorPos(mmButtonsPanelToPos.anchoredPosition, 1.2f).SetEase(Ease.InOutCirc);
        isCamPos2 = true;
        blackPanel.CrossFadeAlpha(blackPanelAlpha, blackPanelSpeed, true);
    }
    /// <summary>
    /// Only the saved panel and the episode list move. The button and intro panels stay wherever
    /// the previous view left them.
    /// </summary>
    public void SavedPanelShow()
    {
        savedPanel.DOAnchorPos(mmButtonsPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        episodesPanel.DOAnchorPos(episodesPaneliPos, 1.2f).SetEase(Ease.InOutCirc);
        isCamPos2 = true;
        blackPanel.CrossFadeAlpha(blackPanelAlpha, blackPanelSpeed, true);
    }

    public void Quit()
    {
        // Application.Quit does nothing in the editor, but the log line still prints there.
        Application.Quit();
        print("Application Quit");
    }
    /// <summary>
    /// Opens an external page in the default browser; no menu state changes.
    /// </summary>
    public void LoadHomeAlone()
    {
        Application.OpenURL("https://store.steampowered.com/app/1671340/Fears_to_Fathom__Home_Alone/");
    }
    public void LoadHitchhike()
    {
        Application.OpenURL("https://store.steampowered.com/app/1763050/Fears_to_Fathom__Norwood_Hitchhike/");
    }
    public void LoadCarsonHouse()
    {
        Application.OpenURL("https://store.steampowered.com/app/2120900/Fears_to_Fathom__Carson_House/");
    }
    public void GammaMenu()
    {
        loadingText.SetActive(true);
        // Written before LoadScene so the value is already in PlayerPrefs when the next scene
        // starts.
        PlayerPrefs.SetInt("FromMainMenu", 1);
        SceneManager.LoadScene("Gamma Correction");
    }
    /// <summary>
    /// Starts from the intro scene. LoadBilly sets the same flag but goes straight to its own
    /// scene.
    /// </summary>
    public void NewGame()
    {
        loadingText.SetActive(true);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("EP4 Intro");
    }
    public void LoadBilly()
    {
        loadingText.SetActive(true);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("Trail Start");
    }
    public void LoadFirstNight()
    {
        loadingText.SetActive(true);
        // Several chapters load the same scene and differ only in the StartSeq value written
        // before it.
        PlayerPrefs.SetInt("StartSeq", 1);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("Watchtower");
    }
    public void LoadSmokeWoods()
    {
        loadingText.SetActive(true);
        PlayerPrefs.SetInt("StartSeq", 3);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("Watchtower");
    }
    /// <summary>
    /// This chapter loads its own intro scene and gives the flashlight and spray in hand.
    /// </summary>
    public void LoadSeq4()
    {
        loadingText.SetActive(true);
        PlayerPrefs.SetInt("InHandFlashlight", 1);
        PlayerPrefs.SetInt("InHandSpray", 1);
        PlayerPrefs.SetInt("StartSeq", 4);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("Seq 4 Intro");
    }
    public void LoadSomethingStrange()
    {
        loadingText.SetActive(true);
        PlayerPrefs.SetInt("StartSeq", 5);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("Watchtower");
    }
    public void LoadLostHiker()
    {
        loadingText.SetActive(true);
        PlayerPrefs.SetInt("StartSeq", 6);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("Watchtower");
    }
    public void LoadAbandoned()
    {
        loadingText.SetActive(true);
        PlayerPrefs.SetInt("StartSeq", 8);
        PlayerPrefs.SetInt("FromMenu", 1);
        SceneManager.LoadScene("Watchtower");
    }
    public void Discord()
    {
        Application.OpenURL("https://www.examplegroup.example/");
    }
    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/exampledev");
    }
    public void Instagram()
    {
        Application.OpenURL("https://www.instagram.com/examplegroup/");
    }
}
