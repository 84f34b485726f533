/*
 * Holds the scene's shared references as a static instance that other scripts reach through
 * GameManager.instance, and runs scene start-up. Start locks the cursor, starts a fade chosen by
 * scene name, and applies the saved gamma to colour grading. The class also offers cursor modes,
 * direct scene loads, an additive async load, and two reactions to going back that fade or show a
 * subtitle.
 */
#region Unity Namespaces
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
#endregion
using System.Collections;
using UnityEngine.Rendering.PostProcessing;

public class GameManager : MonoBehaviour
{
    #region Variables
    #region cs
    [HideInInspector] public float seq1MinTemp = 44;
    [HideInInspector] public float seq1MaxTemp = 47;
    [HideInInspector] public float seq1MinWind = 17;
    [HideInInspector] public float seq1MaxWind = 21;
    [HideInInspector] public float seq2MinWind = 22;
    [HideInInspector] public float seq2MaxWind = 27;
    #endregion
    #region Instance
    /// <summary>
    /// Assigned in Awake so it is set before any Start reads it; if two exist, the one whose Awake
    /// runs last wins.
    /// </summary>
    public static GameManager instance;
    public InputHandler inputHandler;
    public UIManager uIManager;
    public RVController rVController;

    public Subtitle subtitle;
    public Phone phone;
    public NotifSystem notifSystem;

    public DinerManager dinerManager;
    public TrailStartManager trailStartManager;
    public WatchTowerManager watchTowerManager;
    public CampfireManager campfireManager;
    public TrailEndManager trailEndManager;
    public ItemPickUp itemPickUp;
    #endregion
    #region Public/Private
    public GameObject playerDrive;
    public Camera driveCamera;

    public GameObject playerFP;
    public Camera fpCamera;

    public FirstPersonController firstPersonController;

    public bool isConversing;

    [HideInInspector]
    public bool onComputer = false;

    public bool isPaused;
    #endregion
    #region Public Audio Sources
    public AudioSource ambienceAudioSource;
    public AudioSource windAudioSource;
    public AudioSource cricketsAudioSource;
    public AudioSource[] cricketsExtraAudioSource;
    public AudioSource ambiencePianoAudioSource;
    public AudioSource ambienceSeq5AudioSource;
    public AudioSource ambienceSeq8AudioSource;
    public AudioSource ambienceSeq8AudioSource2;
    public AudioMixer audioMixer;
    #endregion

    public bool bagInHand;
    public bool isDead;
    #region Post Processing
    public PostProcessVolume volume;
    ColorGrading colorGrading;
    #endregion

    public CameraShake cameraShake;
    #endregion

    void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        HideCursor();

        // Matching is by exact scene name; Watchtower and Camping start no fade here, and any
        // other name gets none.
        if (SceneManager.GetActiveScene().name == "First Scene")
        {
            instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "WASDtoDrive");
            StartCoroutine(uIManager.FadeIn());
        }
        else if (SceneManager.GetActiveScene().name == "Trail Start")
        {
            StartCoroutine(uIManager.FadeInWithTrailIntro());
        }
        else if (SceneManager.GetActiveScene().name == "Watchtower")
        {

        }
        else if (SceneManager.GetActiveScene().name == "Camping")
        {

        }
        else if (SceneManager.GetActiveScene().name == "Trail End")
        {
            StartCoroutine(uIManager.FadeIn());
        }

        // Fills colorGrading from the volume's profile for use on the next line.
        volume.profile.TryGetSettings(out colorGrading);
        // Only W, the overall gamma offset, is replaced; x, y and z keep their profile values.
        // With no saved GammaCorrection, GetFloat returns 0, which adds no offset.
        colorGrading.gamma.value = new Vector4(colorGrading.gamma.value.x, colorGrading.gamma.value.y, colorGrading.gamma.value.z, PlayerPrefs.GetFloat("GammaCorrection"));
    }

    void Update()
    {
    }
    #region Cursor Methods
    public void HideCursor()
    {
        Debug.Log("HideCursor");
        // Locked pins the hidden pointer to the window centre; UnBindCursor instead confines it to
        // the window while hidden, and ShowCursor confines it and shows it.
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void UnBindCursor()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;
    }

    public void ShowCursor()
    {
        Debug.Log("ShowCursor");
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
    }
    #endregion
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void Death()
    {
        // Loads Main Menu in single mode, unloading the current scene.
        SceneManager.LoadScene("Main Menu");
    }

    public IEnumerator OpenZombie()
    {
        // Loaded additively so the current scene stays; the loop yields one frame at a time until
        // loading completes.
        AsyncOperation operation = SceneManager.LoadSceneAsync("Zombie Game", LoadSceneMode.Additive);

        while (!operation.isDone)
        {
            yield return null;
        }

        // Made active so newly instantiated objects go into it and its lighting settings apply.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Zombie Game"));
    }

    public void WentBack()
    {
        StartCoroutine(uIManager.WentBackFade());
    }
    public void WentBack2()
    {
        subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "SecondGuess"), 5f);
    }
}
