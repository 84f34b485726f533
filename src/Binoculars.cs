/*
 * Raises and lowers binoculars on the right mouse button and runs the scoped view. inCoroutine
 * blocks a new raise or lower until the BinoUp or BinoDown coroutine clears it, and inTransition
 * blocks zoom and panning. While scoped, the scroll wheel changes the field of view and the fog
 * density, the mouse pans the silhouette overlay, and a blur eases in and out around scrolling.
 * Zooming below 15 degrees onto the bad guy during one Seq2 stage sets off its StartWalking2 and a
 * sting sound. BinoDownForce lets other code lower the binoculars outside of input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The AudioSource plays the zoom click clips.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Binoculars : MonoBehaviour
{
    public bool binocularsActive;
    public bool inTransition;

    public bool inCoroutine;
    float yAtStart;
    float xAtStart;
    Vector3 rotationAtStart = Vector3.zero;

    public float xPosition;
    public float yPosition;
    /// <summary>
    /// The blur and fisheye filters are on only while the scoped view is up.
    /// </summary>
    public CameraFilterPack_Blur_BlurHole blur;
    public CameraFilterPack_Distortion_FishEye fisheye;
    float minZoom = 40.0f;
    float maxZoom = 10.0f;
    /// <summary>
    /// At 200 degrees per second and 60 fps, each scroll frame changes the view by about 3.3
    /// degrees.
    /// </summary>
    float zoomSpeed = 200.0f;

    CameraFilterPack_Blur_Movie movieFilter;

    float seq1Fog = 0.0075f;
    float fogSpeed = 1.0f;

    float previousScrollValue;

    float currentScrollValue;
    /// <summary>
    /// Counts scroll start and stop edges, so a click plays on every second edge.
    /// </summary>
    int scrolleven;
    public AudioClip[] binoZoomClicks;
    AudioSource AS;
    // Start is called before the first frame update
    void Start()
    {
        movieFilter = GetComponent<CameraFilterPack_Blur_Movie>();
        AS = GetComponent<AudioSource>();
        if (movieFilter != null)
        {
            movieFilter.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
           // Nothing below runs without the binoculars in hand, including the trigger check at the
           // end.
           if(!GameManager.instance.itemPickUp.inHandBinoculars) return;

        if (Input.GetMouseButtonDown(1) && !inCoroutine)
        {
            binocularsActive = true;
            inCoroutine = true;
            inTransition = true;
            GameManager.instance.firstPersonController.canZoomIn = false;

           

            // A zero value counts as not yet recorded, so the first raise captures the resting
            // pose of the model and later raises reuse it.
            if (yAtStart == 0)
            {
                yAtStart = GameManager.instance.itemPickUp.binocularsModel.transform.localPosition.y;
            }

            if (xAtStart == 0)
            {
                xAtStart = GameManager.instance.itemPickUp.binocularsModel.transform.localPosition.x;
            }

            if (rotationAtStart == Vector3.zero)
            {
                rotationAtStart = GameManager.instance.itemPickUp.binocularsModel.transform.localEulerAngles;
            }

            // The model lifts 0.05 over 0.2 s while BinoUp holds the view wide for 0.1 s.
            GameManager.instance.itemPickUp.binocularsModel.transform.DOLocalMoveY(yAtStart + 0.05f, 0.2f);

            GameManager.instance.fpCamera.fieldOfView = 60;

            StartCoroutine(BinoUp());
        }
        // The second clause catches a release that fell while a transition ran. GetMouseButtonUp
        // lasts only one frame, so if inCoroutine was set then, the held-button test lowers the
        // binoculars as soon as the coroutine clears it.
        if ((Input.GetMouseButtonUp(1) && !inCoroutine) || (!inCoroutine && !Input.GetMouseButton(1) && binocularsActive))
        {
            binocularsActive = false;
            inCoroutine = true;
            inTransition = true;

            GameManager.instance.itemPickUp.binocularsModel.transform.DOLocalMoveY(yAtStart, 0.2f);

            GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
            GameManager.instance.uIManager.silhouette.gameObject.SetActive(false);
            GameManager.instance.uIManager.arrow.gameObject.SetActive(false);
            GameManager.instance.itemPickUp.binocularsModel.SetActive(true);

            // Lowering puts the fog back to the baseline for the current sequence.
            if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
            {
                RenderSettings.fogDensity = 0.0075f;
            }
            else
            {
                RenderSettings.fogDensity = GameManager.instance.watchTowerManager.fogDensitySeq2;
            }
            
            StartCoroutine(BinoDown());
        }

        // Zoom and panning wait until BinoUp clears inTransition.
        if (binocularsActive && !inTransition)
        {
            //zoom
            if (GameManager.instance.fpCamera.fieldOfView < 40.0f && Input.mouseScrollDelta.y < 0.0f)
            {
                // Scrolling back widens the view, capped at 40 degrees below.
                GameManager.instance.fpCamera.fieldOfView += Time.deltaTime * zoomSpeed;


                if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
                {
                    // In Seq1 the fog moves 0.00015 per frame between 0.003 and 0.0075, so zooming
                    // in thins it.
                    RenderSettings.fogDensity += 0.00015f;

                    if (RenderSettings.fogDensity > 0.0075)
                    {
                        RenderSettings.fogDensity = 0.0075f;
                    }
                }
                else
                {
                    // In other sequences it moves 0.001 per frame between 0.0075 and
                    // fogDensitySeq2.
                    RenderSettings.fogDensity += 0.001f;

                    if (RenderSettings.fogDensity > GameManager.instance.watchTowerManager.fogDensitySeq2)
                    {
                        RenderSettings.fogDensity = GameManager.instance.watchTowerManager.fogDensitySeq2;
                    }
                }

                if (GameManager.instance.fpCamera.fieldOfView > 40)
                {
                    GameManager.instance.fpCamera.fieldOfView = 40.0f;
                }
            }
            else if (GameManager.instance.fpCamera.fieldOfView > 4.0f && Input.mouseScrollDelta.y > 0.0f)
            {
                // The test allows zooming from above 4, but the clamp below keeps the floor at 5
                // degrees.
                GameManager.instance.fpCamera.fieldOfView -= Time.deltaTime * zoomSpeed;

                if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
                {
                    RenderSettings.fogDensity -= 0.00015f;

                    if (RenderSettings.fogDensity < 0.003f)
                    {
                        RenderSettings.fogDensity = 0.003f;
                    }
                }
                else
                {
                    RenderSettings.fogDensity -= 0.001f;

                    if (RenderSettings.fogDensity < 0.0075f)
                    {
                        RenderSettings.fogDensity = 0.0075f;
                    }
                }

                if (GameManager.instance.fpCamera.fieldOfView < 5.0f)
                {
                    GameManager.instance.fpCamera.fieldOfView = 5.0f;
                }
            }

            //movement
            float horizontalInput = Input.GetAxis("Mouse X") * 300 * Time.deltaTime;
            // Mouse movement is scaled by 300 × deltaTime, and each axis is clamped to ±20.
            float verticalInput = Input.GetAxis("Mouse Y") * 300 * Time.deltaTime;

            xPosition += horizontalInput;
            xPosition = Mathf.Clamp(xPosition, -20, 20);

            yPosition += verticalInput;
            yPosition = Mathf.Clamp(yPosition, -20, 20);

            // The silhouette moves opposite to the mouse, so the view appears to pan.
            GameManager.instance.uIManager.silhouette.localPosition = new Vector3(-xPosition, -yPosition, 0);

            //moveSound
            currentScrollValue = Input.GetAxis("Mouse ScrollWheel");

            // Check if the current scroll value is different from the previous one
            if (currentScrollValue != previousScrollValue)
            {
                // Check if the value is zero or transitioning to or from zero
                if (Mathf.Approximately(currentScrollValue, 0f) || Mathf.Approximately(previousScrollValue, 0f))
                {
                    // Only changes to or from zero count. Scrolling from 0 to 0.1 makes scrolleven
                    // 1, with no click. Going back to 0 makes it 2 and plays a click, so there is
                    // one click per burst of scrolling.
                    scrolleven++;

                    if (scrolleven % 2 == 0)
                    {
                        // The integer Random.Range excludes its upper bound, so every clip index
                        // can be picked.
                        AS.PlayOneShot(binoZoomClicks[Random.Range(0, binoZoomClicks.Length)]);
                    }
                }

                // Update the previous value for the next frame
                previousScrollValue = currentScrollValue;
            }

            if (movieFilter != null)
            {
                if (Input.mouseScrollDelta.y != 0.0f)
                {

                    // While scrolling, the radius eases toward 1500 at 10 × deltaTime per frame.
                    movieFilter.enabled = true;
                    movieFilter.FastFilter = 5;
                    movieFilter.Radius = Mathf.Lerp(movieFilter.Radius, 1500f, Time.deltaTime * 10);

                }
                else if (movieFilter.isActiveAndEnabled)
                {
                    // After scrolling, the radius eases toward 0 and the filter switches off below
                    // 10.
                    movieFilter.Radius = Mathf.Lerp(movieFilter.Radius, 0.0f, Time.deltaTime * 4);

                    if (movieFilter.Radius <= 10.0f)
                    {
                        movieFilter.enabled = false;

                    }
                    else if (movieFilter.Radius < 100)
                    {
                        // The int cast truncates, so FastFilter steps down. At 60 fps, Lerp(5, 1,
                        // 0.067) is 4.73, which becomes 4.
                        movieFilter.FastFilter = (int)Mathf.Lerp(movieFilter.FastFilter, 1, Time.deltaTime * 4);
                    }
                }

                
            }
        }
        if (GameManager.instance.watchTowerManager != null)
        {
            // This trigger needs the zoom, Seq2, the first walk done but not the run-off, the
            // player upstairs outside and the bad guy active.
            if (binocularsActive && GameManager.instance.fpCamera.fieldOfView < 15.0f && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq2 && GameManager.instance.watchTowerManager.badGuy.movedToPee && !GameManager.instance.watchTowerManager.badGuy.movedToAway && GameManager.instance.watchTowerManager.state == WatchTowerManager.State.OutsideUpstairs && GameManager.instance.watchTowerManager.badGuy.gameObject.activeSelf)
            {
                Vector3 viewportPoint = GameManager.instance.fpCamera.WorldToViewportPoint(GameManager.instance.watchTowerManager.badGuy.transform.position);

                // The pivot counts as seen when its viewport x and y lie inside 0 to 1 and z is
                // positive, meaning in front of the camera.
                if(viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1 && viewportPoint.z > 0)
                {
                    GameManager.instance.watchTowerManager.badGuy.StartWalking2();
                    GameManager.instance.watchTowerManager.EerieStringsAudioSource.Play();
                }
            }
        }
    }

    public IEnumerator BinoUp()
    {
        float timer = 0;
        
        // The view stays at 60 degrees for 0.1 s before switching to the scoped 40.
        while(timer < 0.1f)
        {
            GameManager.instance.fpCamera.fieldOfView = 60;
            timer += Time.deltaTime;
            yield return null;
        }

        GameManager.instance.uIManager.screenSpaceUI.SetActive(true);
        GameManager.instance.uIManager.silhouette.gameObject.SetActive(true);
        GameManager.instance.uIManager.arrow.gameObject.SetActive(true);

        if (GameManager.instance.watchTowerManager.seq != WatchTowerManager.Seq.Seq8 || !GameManager.instance.watchTowerManager.seq8CultSeen)
        {
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText(
        "ep4_controls",
        "Zoom");
        }
        GameManager.instance.itemPickUp.binocularsModel.SetActive(false);
        GameManager.instance.fpCamera.fieldOfView = 40;
        GameManager.instance.uIManager.crosshairParent.SetActive(false);
        blur.enabled = true;
        fisheye.enabled = true;
        // Zoom opens now, but lowering stays blocked for another 0.5 s until inCoroutine clears.
        inTransition = false;
        yield return new WaitForSeconds(0.5f);
        inCoroutine = false;
        if (movieFilter != null)
        {
            movieFilter.enabled = true;
        }
        // Seeding the previous scroll value keeps the first scoped frame from counting as an edge.
        previousScrollValue = Input.GetAxis("Mouse ScrollWheel");
    }

    public IEnumerator BinoDown()
    {
        float fovAtStart = GameManager.instance.fpCamera.fieldOfView;
        float timer = 0;

        while (timer <= 0.1f)
        {
            // The view widens from its current field of view back to 60 over about 0.1 s.
            // Mathf.Lerp clamps, and the value is set exactly to 60 after the loop.
            GameManager.instance.fpCamera.fieldOfView = Mathf.Lerp(fovAtStart, 60, timer / 0.1f);
            timer += Time.deltaTime;
            yield return null;
        }
        GameManager.instance.uIManager.crosshairParent.SetActive(true);
        GameManager.instance.fpCamera.fieldOfView = 60.0f;
        GameManager.instance.firstPersonController.canZoomIn = false;
        blur.enabled = false;
        fisheye.enabled = false;
        inCoroutine = false;
        inTransition = false;
        if (GameManager.instance.watchTowerManager.seq != WatchTowerManager.Seq.Seq8 || !GameManager.instance.watchTowerManager.seq8CultSeen)
        {
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText(
        "ep4_controls",
        "BinocularsUse");
        }
        // The pan is reset so the next raise starts centred.
        GameManager.instance.uIManager.silhouette.localPosition = new Vector3(0, 0, 0);
        xPosition = 0;
        yPosition = 0;
        if (movieFilter != null)
        {
            movieFilter.enabled = false;
        }
    }

    /// <summary>
    /// Does the same lowering as the input path in Update, but from a call instead of the mouse.
    /// </summary>
    public void BinoDownForce()
    {
        binocularsActive = false;
        inCoroutine = true;
        inTransition = true;

        GameManager.instance.itemPickUp.binocularsModel.transform.DOLocalMoveY(yAtStart, 0.2f);

        GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
        GameManager.instance.uIManager.silhouette.gameObject.SetActive(false);
        GameManager.instance.uIManager.arrow.gameObject.SetActive(false);
        GameManager.instance.itemPickUp.binocularsModel.SetActive(true);

        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1)
        {
            RenderSettings.fogDensity = 0.0075f;
        }
        else
        {
            RenderSettings.fogDensity = GameManager.instance.watchTowerManager.fogDensitySeq2;
        }

        // A raise still under way would otherwise bring the scope back over the lowered view.
        StopAllCoroutines();
        // StopAllCoroutines also ends any other coroutine this component is running.
        StartCoroutine(BinoDown());
    }
}
