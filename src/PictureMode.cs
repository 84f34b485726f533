/*
 * Drives the watchtower camera's viewfinder: a left click, once the watch tower manager allows it,
 * enters picture mode, and the next click saves a PNG and moves the story flags on that manager
 * forward. While in picture mode the scroll wheel changes the field of view and turns on a
 * motion-blur filter that fades out once scrolling stops. In Seq8 the zoom also changes the fog,
 * each frame checks whether the cult is in view, and a separate coroutine runs the flash and the
 * cultists' reaction. Update, the capture coroutines and TakePictureSeq8 coordinate through
 * inPictureMode, clickingPicture and lookAtCult.
 */
using Funly.SkyStudio;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Animations.Rigging;

public class PictureMode: MonoBehaviour
{
    public bool inPictureMode;
    public GameObject cameraParent;
    public Camera cameraPicture;
    public DrivingCam movingCam;
    /// <summary>
    /// clickingPicture is true while a capture coroutine runs, and Update will not start another
    /// capture or Seq8 photo while it is set.
    /// </summary>
    public bool clickingPicture;
    public AudioSource cameraShutterAS;
    public GameObject pointLight;
    public Transform cultViewpoint;
    public Transform cultFirewood;
    /// <summary>
    /// Set by TakePictureSeq8; it makes Update turn the camera toward cultViewpoint, and it stops
    /// the blur-decay branch from switching the movie filter off.
    /// </summary>
    public bool lookAtCult;
    public CameraFilterPack_Color_BrightContrastSaturation brightness;

    /// <summary>
    /// Degrees of field of view per second while the wheel moves: at 0.02 s per frame, one scroll
    /// frame changes the view by 4 degrees.
    /// </summary>
    private float zoomSpeed = 200f;
    /// <summary>
    /// Cleared on the first zoom in, which also empties the controls hint text.
    /// </summary>
    private bool firstTimeZoom = true;
    public string screenshotDirectory = "Screenshots";
    /// <summary>
    /// Next screenshot number; TakeScreenshot reads it and then increments it.
    /// </summary>
    public int ssNumber = 1;
    /// <summary>
    /// Recomputed on every Seq8 frame in picture mode; true only when the firewood point is on
    /// screen and the view is narrower than 10 degrees.
    /// </summary>
    private bool cultIsInFrame;
    private Lean.Gui.LeanShake shake;
    private CameraFilterPack_Blur_Movie movieFilter;
    /// <summary>
    /// Set after the first Seq8 photo so that the cultist reaction runs only once.
    /// </summary>
    private bool seq8ClickedOnce;
    public Transform cultToPosAcrossLake;
    public Transform cultLeaderToPosAcrossLake;
    void Start()
    {
        // Both components are looked up on the picture camera. Update checks the movie filter for
        // null before using it, and the filter starts switched off.
        shake = cameraPicture.gameObject.GetComponent<Lean.Gui.LeanShake>();
        movieFilter = cameraPicture.gameObject.GetComponent<CameraFilterPack_Blur_Movie>();
        if (movieFilter != null)
        {
            movieFilter.enabled = false;
        }
    }
    void Update()
    {
        // Ctrl+L saves a plain screenshot whether or not picture mode is on.
        if (Input.GetKeyDown(KeyCode.L))
        {
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                TakeScreenshot(false);
            }
        }
        // The first click only enters picture mode and starts the fade to the viewfinder; because
        // the next test is an else branch, that same click cannot also take the picture.
        if (Input.GetMouseButtonDown(0) && GameManager.instance.watchTowerManager.seq3NextClick && inPictureMode == false)
        {
            //entering picture mode
            inPictureMode = true;
            StartCoroutine(GameManager.instance.uIManager.FadeToViewFinder());

        }
        else if (Input.GetMouseButtonDown(0) && GameManager.instance.watchTowerManager.seq3NextClick && inPictureMode == true && clickingPicture == false && !GameManager.instance.uIManager.inTransition)
        {
            //take the picture
            TakeScreenshot(true);
        }
        // In Seq8 the player must also be mounted, and the click starts TakePictureSeq8, which
        // runs the flash and the cult's reaction.
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq8 && GameManager.instance.watchTowerManager.mounted && Input.GetMouseButtonDown(0) && inPictureMode == true && clickingPicture == false && !GameManager.instance.uIManager.inTransition)
        {
            StartCoroutine(TakePictureSeq8());
        }
        // Outside Seq8, zoom is held to 20-50 degrees: scrolling down widens the view and
        // scrolling up narrows it. The narrowing test runs above 10 degrees, but the clamp stops
        // it at 20: at 22 degrees and 0.02 s per frame, 22 − 4 = 18 is raised to 20.
        if (inPictureMode == true && GameManager.instance.watchTowerManager.seq != WatchTowerManager.Seq.Seq8)
        {
            if (cameraPicture.fieldOfView < 50 && Input.mouseScrollDelta.y < 0)
            {
                cameraPicture.fieldOfView += Time.deltaTime * zoomSpeed;
                if (cameraPicture.fieldOfView > 50)
                {
                    cameraPicture.fieldOfView = 50;
                }
            }
            else if (cameraPicture.fieldOfView > 10 && Input.mouseScrollDelta.y > 0)
            {
                cameraPicture.fieldOfView -= Time.deltaTime * zoomSpeed;
                if (cameraPicture.fieldOfView < 20)
                {
                    cameraPicture.fieldOfView = 20;
                }
                if (firstTimeZoom)
                {
                    firstTimeZoom = false;
                    GameManager.instance.uIManager.controlsText.text = "";
                }
            }
        }
        else if (inPictureMode == true && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq8)
        {
            if (cameraPicture.fieldOfView < 50 && Input.mouseScrollDelta.y < 0)
            {
                cameraPicture.fieldOfView += Time.deltaTime * zoomSpeed;
                if (cameraPicture.fieldOfView > 50)
                {
                    cameraPicture.fieldOfView = 50;
                }
                RenderSettings.fogDensity += 0.001f;
                if (RenderSettings.fogDensity > GameManager.instance.watchTowerManager.fogDensitySeq2)
                {
                    RenderSettings.fogDensity = GameManager.instance.watchTowerManager.fogDensitySeq2;
                }
            }
            else if (cameraPicture.fieldOfView > 4 && Input.mouseScrollDelta.y > 0)
            {
                cameraPicture.fieldOfView -= Time.deltaTime * zoomSpeed;
                if (cameraPicture.fieldOfView < 5)
                {
                    cameraPicture.fieldOfView = 5;
                }
                if (firstTimeZoom)
                {
                    firstTimeZoom = false;
                    GameManager.instance.uIManager.controlsText.text = "";
                }
                RenderSettings.fogDensity -= 0.001f;
                if (RenderSettings.fogDensity < 0.0075f)
                {
                    RenderSettings.fogDensity = 0.0075f;
                }
            }


            // Viewport x and y run 0-1 across the screen and z is the depth in front of the
            // camera, so a positive z with x and y strictly inside (0, 1) means the firewood point
            // is visible. The view must also be narrower than 10 degrees to count.
            Vector3 viewportPoint = cameraPicture.WorldToViewportPoint(cultFirewood.position);
            bool leaderInFrame = viewportPoint.z > 0 &&
                        viewportPoint.x > 0 && viewportPoint.x < 1 &&
                        viewportPoint.y > 0 && viewportPoint.y < 1;
            if (cameraPicture.fieldOfView < 10 && leaderInFrame)
            {
                print("cult inframe");
                cultIsInFrame = true;
            }
            else
            {
                cultIsInFrame = false;
            }
        }
        // While the wheel moves, each frame enables the blur, sets FastFilter to 5 and eases
        // Radius toward 1500.
        if (inPictureMode == true)
        {
            if (movieFilter != null)
            {
                if (Input.mouseScrollDelta.y != 0)
                {
                    movieFilter.enabled = true;
                    movieFilter.FastFilter = 5;
                    movieFilter.Radius = Mathf.Lerp(movieFilter.Radius, 1500f, Time.deltaTime * 10f);
                }
                else if (movieFilter.isActiveAndEnabled)
                {
                    // Once scrolling stops, the radius eases back toward 0 and the filter turns
                    // off below 10, unless lookAtCult leaves it to the Seq8 block below.
                    movieFilter.Radius = Mathf.Lerp(movieFilter.Radius, 0f, Time.deltaTime * 4f);
                    if (movieFilter.Radius <= 10f && lookAtCult == false)
                    {
                        movieFilter.enabled = false;
                    }
                    else if (movieFilter.Radius < 100f && lookAtCult == false)
                    {
                        // The int cast truncates, so FastFilter drops one step per frame: from 5
                        // at 0.016 s, Lerp gives 4.744, stored as 4; then 3.808 becomes 3, and so
                        // on down to 1.
                        movieFilter.FastFilter = (int)Mathf.Lerp(movieFilter.FastFilter, 1f, Time.deltaTime * 4f);

                    }
                }
            }
        }
        // While the Seq8 photo forces the view onto the cult, the view narrows toward 5 degrees,
        // the camera's parent turns to face cultViewpoint and fog eases to 0.0075. Each closes
        // deltaTime × 10 of its remaining gap per frame.
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq8 && lookAtCult == true)
        {
            cameraPicture.fieldOfView = Mathf.Lerp(cameraPicture.fieldOfView, 5f, Time.deltaTime * 10f);

            Vector3 directionToLook = cultViewpoint.transform.position - cameraPicture.transform.parent.position;
            cameraPicture.transform.parent.rotation = Quaternion.Lerp(cameraPicture.transform.parent.rotation,Quaternion.LookRotation(directionToLook), Time.deltaTime * 10f);
            RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.0075f, Time.deltaTime * 10f);
            // t rises from 0 at 7 per second until it passes π, so the target 1000·sin(t) swells
            // to 1000 at about 0.22 s and then falls back. Just past π the sine turns slightly
            // negative and pulls Radius under 10, and once t ≥ 3.0415928 (π − 0.1) the filter
            // switches off; a negative radius switches it off through the else branch.
            if (movieFilter.Radius >= 0f)
            {
                if (t <= Mathf.PI)
                {
                    t += Time.deltaTime * 7.0f;
                }
                float calc = Mathf.Sin(t);
                movieFilter.Radius = Mathf.Lerp(movieFilter.Radius, 1000f * calc, Time.deltaTime * 4f);

                if (t >= 3.0415928f && movieFilter.Radius <= 10f)
                {
                    movieFilter.enabled = false;
                }
            }
            else
            {
                movieFilter.enabled = false;
            }
        }
    }
    /// <summary>
    /// Shared by every frame of the lookAtCult easing; it starts at 0 and is advanced only in
    /// Update.
    /// </summary>
    float t = 0;
    /// <summary>
    /// Runs a whole flash-and-advance sequence: it blocks further clicks, freezes the driving
    /// camera, shows the flash for 0.2 s, saves Picture.png and moves the watch tower flags on to
    /// the next sip. One second later it leaves picture mode and fades the viewfinder out.
    /// </summary>
    public IEnumerator ClickingPicture()
    {
        GameManager.instance.uIManager.controlsText.text = "";
        clickingPicture = true;
        movingCam.enabled = false;
        GameManager.instance.uIManager.flashImage.gameObject.SetActive(true);
        cameraShutterAS.Play();
        yield return new WaitForSeconds(0.2f);
        GameManager.instance.uIManager.flashImage.gameObject.SetActive(false);
        ScreenCapture.CaptureScreenshot("Picture.png");
        GameManager.instance.watchTowerManager.clicks += 1;
        GameManager.instance.watchTowerManager.seq3NextSip = true;
        GameManager.instance.watchTowerManager.seq3NextClick = false;
        yield return new WaitForSeconds(1f);
        clickingPicture = false;
        inPictureMode = false;
        movingCam.enabled = true;
        StartCoroutine(GameManager.instance.uIManager.FadeFromViewFinder());
    }

    /// <summary>
    /// Each call writes the next numbered file, screenshot1.png, screenshot2.png and so on.
    /// ssNumber starts at 1 for every run, so files from an earlier run get overwritten. A photo
    /// taken in picture mode advances the story; a plain Ctrl+L screenshot only saves.
    /// </summary>
    private void TakeScreenshot(bool photo)
    {
        // The file goes into screenshotDirectory, relative to the working directory, which is
        // created first.
        if (!Directory.Exists(screenshotDirectory))
        {
            Directory.CreateDirectory(screenshotDirectory);
        }

        string filename = screenshotDirectory + "/screenshot" + ssNumber.ToString() + ".png";
        ssNumber++;

        StartCoroutine(CaptureScreenAndSave(filename, photo));
    }

    private IEnumerator CaptureScreenAndSave(string filename, bool photo)
    {
        // The viewfinder and hint are hidden before WaitForEndOfFrame, which keeps them out of the
        // saved image; ReadPixels needs that wait so that it copies the finished frame.
        clickingPicture = true;
        movingCam.enabled = false;
        GameManager.instance.uIManager.viewFinderParent.SetActive(false);
        GameManager.instance.uIManager.controlsText.text = "";
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // RGB24 drops alpha and false disables mipmaps. Apply uploads the read pixels before
        // encoding, and the texture is destroyed afterwards because textures created in code stay
        // in memory until destroyed.
        Texture2D screenshotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenshotTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshotTexture.Apply();

        byte[] bytes = screenshotTexture.EncodeToPNG();
        File.WriteAllBytes(filename, bytes);

        Destroy(screenshotTexture);

        Debug.Log("Screenshot saved to: " + filename);
        // A plain screenshot ends here: the viewfinder comes back only if picture mode is still
        // on, and clicks and the driving camera are released.
        if (!photo)
        {
            GameManager.instance.uIManager.viewFinderParent.SetActive(inPictureMode);
            clickingPicture = false;
            movingCam.enabled = true;
            yield break;
        }
        // For a photo, the viewfinder returns for the flash and a second capture, Picture.png,
        // taken after the flash is hidden again. seq3NextClick is cleared, so the next left click
        // will not reopen picture mode until the watch tower manager sets it again.
        GameManager.instance.uIManager.viewFinderParent.SetActive(true);
        GameManager.instance.uIManager.flashImage.gameObject.SetActive(true);
        cameraShutterAS.Play();
        yield return new WaitForSeconds(0.2f);
        GameManager.instance.uIManager.flashImage.gameObject.SetActive(false);
        ScreenCapture.CaptureScreenshot("Picture.png");
        GameManager.instance.watchTowerManager.clicks += 1;
        GameManager.instance.watchTowerManager.seq3NextSip = true;
        GameManager.instance.watchTowerManager.seq3NextClick = false;
        clickingPicture = false;
        inPictureMode = false;
        movingCam.enabled = true;
        // Seq3 uses the normal fade; every other sequence gets the Seq8 fade.
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq3)
        {
            StartCoroutine(GameManager.instance.uIManager.FadeFromViewFinder());

        }
        else
        {
            StartCoroutine(GameManager.instance.uIManager.FadeFromViewFinderSeq8());
        }
    }

    public IEnumerator TakePictureSeq8()
    {
        // If the cult is not already in frame, lookAtCult hands the camera to Update's easing for
        // 0.5 s before the shot, with FastFilter set to 5.
        if (!cultIsInFrame)
        {
            lookAtCult = true;
            movingCam.enabled = false;
            movieFilter.enabled = true;
            movieFilter.FastFilter = 5;
            yield return new WaitForSeconds(0.5f);
        }

        clickingPicture = true;
        GameManager.instance.uIManager.viewFinderParent.SetActive(false);
        GameManager.instance.uIManager.controlsText.text = "";
        // The second BrightContrastSaturation component on the picture camera, at index 1, acts as
        // the flash, so the camera needs at least two. It stays on through the end of this frame
        // plus 0.1 s.
        CameraFilterPack_Color_BrightContrastSaturation[] colorFilters = cameraPicture.gameObject.GetComponents<CameraFilterPack_Color_BrightContrastSaturation>();
        colorFilters[1].enabled = true;
        yield return new WaitForEndOfFrame();
        GameManager.instance.uIManager.viewFinderParent.SetActive(true);
        cameraShutterAS.Play();
        GameManager.instance.watchTowerManager.seq8WhistleAS.Stop();
        GameManager.instance.watchTowerManager.cultNoticed.Stop();
        yield return new WaitForSeconds(0.1f);
        colorFilters[1].enabled = false;
        yield return new WaitForSeconds(0.1f);
        
        // Only the first Seq8 photo sets off the reaction: the head rigs go to full weight, the
        // leader turns first and the others 0.5 s later, then come the gasp, the camera shake and
        // the fade back from the mount. Later runs only flash.
        if (!seq8ClickedOnce)
        {
            GameManager.instance.watchTowerManager.seq8TriggerLookAtCultist.SetActive(true);
            seq8ClickedOnce = true;
            foreach (Rig cultistHead in GameManager.instance.watchTowerManager.cultistHeads)
            {
                cultistHead.weight = 1f;
            }
            foreach (CultistCampSeq8 cultist in GameManager.instance.watchTowerManager.cultistsInCamp)
            {
                if (cultist.isLeader == true)
                {
                    cultist.animator.SetInteger("State", 1);
                    cultist.facePlayer = true;
                }
            }
            yield return new WaitForSeconds(0.5f);
            foreach (CultistCampSeq8 cultist in GameManager.instance.watchTowerManager.cultistsInCamp)
            {
                cultist.facePlayer = true;
            }
            foreach (Animator cultAnimator in GameManager.instance.watchTowerManager.cultistAnimators)
            {
                cultAnimator.SetInteger("State", 1);
            }
            yield return new WaitForSeconds(0.5f);
            GameManager.instance.watchTowerManager.gasp.Play();
            shake.enabled = true;
            StartCoroutine(GameManager.instance.uIManager.FadeBackFromMount());
            yield return new WaitForSeconds(1f);
            GameManager.instance.watchTowerManager.scaryViolinAS.volume = 0.7f;
            GameManager.instance.watchTowerManager.scaryViolinAS.Play();
            GameManager.instance.uIManager.flashImage.gameObject.SetActive(false);
            // The picture-mode flags are cleared one second before seq8FlashWentOff is raised.
            clickingPicture = false;
            inPictureMode = false;
            lookAtCult = false;
            yield return new WaitForSeconds(1f);

            GameManager.instance.watchTowerManager.seq8FlashWentOff = true;

            foreach (CultistCampSeq8 cultist in GameManager.instance.watchTowerManager.cultistsInCamp)
            {
                if (cultist.isLeader == false)
                {
                    // Random.Range with float arguments gives each cultist its own speed between 3
                    // and 5. The leader goes to its own spot across the lake, and every cultist
                    // switches to animator State 3 and stops facing the player.
                    cultist.navMesh.speed = UnityEngine.Random.Range(3f, 5f);
                    cultist.navMesh.SetDestination(cultToPosAcrossLake.position);
                }
                else
                {
                    cultist.navMesh.speed = UnityEngine.Random.Range(3f, 5f);
                    cultist.navMesh.SetDestination(cultLeaderToPosAcrossLake.position);
                }
                cultist.animator.SetInteger("State", 3);
                cultist.facePlayer = false;
                
            }
            foreach (Rig cultistHead in GameManager.instance.watchTowerManager.cultistHeads)
            {
                cultistHead.weight = 1f;
            }

            // Clearing the mount trigger and flags ends the mounted state that Update's Seq8 photo
            // check requires.
            GameManager.instance.watchTowerManager.seq8TriggerMount.SetActive(false);
            GameManager.instance.watchTowerManager.inMountArea = false;
            GameManager.instance.watchTowerManager.canMount = false;
            GameManager.instance.watchTowerManager.mounted = false;
        }
    }

    
}
