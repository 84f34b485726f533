/*
 * Handles the portable toilet's door and lid and whether the player counts as hidden inside. A
 * left click within 2.5 units whose mouse ray first hits the door collider toggles the door, and
 * one that hits the lid toggles the lid. Each door click starts waitRelease, which over 0.6 s
 * switches the door materials, ambience level, light and mic prompt between the outside state and
 * the hidden-inside state. isPlayerInside comes from PlayerInsideEntered and PlayerInsideExited,
 * and the watch tower manager's Seq8 chase and haunting flags change what closing does.
 */
using Funly.SkyStudio;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortaPotty : MonoBehaviour
{
    private float distance;
    private GameObject player;
    private Ray ray;
    private bool opened;
    public GameObject pottyDoorCol;
    public bool openable;
    /// <summary>
    /// The door's debounce: it is set on each accepted door click and cleared by waitRelease 0.4 s
    /// later.
    /// </summary>
    public bool wait;
    public AudioSource doorAS;
    private AudioSource lidAS;
    public AudioClip openClip;
    public AudioClip closeClip;
    public AudioClip lidOpen;
    public AudioClip lidClose;
    public bool isPlayerInside;
    public WatchTowerManager watchtowerManager;
    public Renderer doorRend;
    public Material opaqueInMat;
    public Material opaqueOutMat;
    public Material fadeInMat;
    public Material fadeOutMat;
    public GameObject pottyLight;
    public GameObject micUI;

    public micProcess micProcess;
    public bool playerHiddenInside;

    public GameObject lid;
    private bool lidOpened;
    private Animator lidAnimator;
    void Start()
    {
        // The player object is fetched from the game manager once, and DoorLogic measures the
        // distance to it on every unpaused frame.
        player = GameManager.instance.playerFP;
        openable = true;
        pottyLight.SetActive(false);
        lidAS = lid.GetComponent<AudioSource>();
        lidAnimator = lid.GetComponent<Animator>();
    }

    void Update()
    {
        if(GameManager.instance.isPaused == false)
        {
            DoorLogic();
        }

        if (isPlayerInside && micProcess.shouted)
        {
            PlayerShoutedWhileHiding();
        }
    }

    private void DoorLogic()
    {
        if (player != null)
        {
            distance = Vector3.Distance(transform.position, player.transform.position);
        }
            // The ray goes from the main camera through the mouse; only the first collider hit
            // counts, and it must be exactly the door collider or the lid object.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Input.GetButtonDown("Fire1"))
        {
            if (distance < 2.5f)
            {
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.gameObject == pottyDoorCol)
                    {
                        if (wait == false)
                        {
                            wait = true;
                            if (opened == false)
                            {
                                StartCoroutine(waitRelease(false));
                                Open();
                            }
                            else
                            {
                                // On closing, Close runs first. If it refuses to close, opened
                                // stays true and waitRelease never hides the player.
                                Close();
                                StartCoroutine(waitRelease(true));
                            }
                        }
                    }
                    if (hit.collider.gameObject == lid)
                    {
                        // The lid has no debounce, so every click on it flips it.
                        if(lidOpened == false)
                        {
                            OpenLid();
                        }
                        else
                        {
                            CloseLid();
                        }
                    }
                }
            }
        }
    }

    public void OpenLid()
    {
        lidAnimator.Play("LitOpenPortaPotty");
        lidAS.PlayOneShot(lidOpen);
        lidOpened = true;
    }

    public void CloseLid()
    {
        lidAnimator.Play("LitClosePortaPotty");
        lidAS.PlayOneShot(lidClose);
        lidOpened = false;
    }
    public void Open()
    {
        if (openable == true)
        {
            GetComponent<Animator>().Play("DoorOpenPortapotty");
            opened = true;
            doorAS.PlayOneShot(openClip);
            GameManager.instance.audioMixer.SetFloat("Ambience", watchtowerManager.ambienceLevelOutside);
            // Opening the door marks the lid as closed without playing the lid animation.
            lidOpened = false;
            pottyLight.SetActive(true);
        }
    }          
    public void Close()          
    {
        // During the Seq8 haunting the door will not close. Closing it during a chase ends the
        // chase and reactivates every running-sound trigger.
        if (openable == true && GameManager.instance.watchTowerManager.seq8JumpscareHaunting == false)
        {
            GetComponent<Animator>().Play("DoorClosePortapotty");
            opened = false;
            doorAS.PlayOneShot(closeClip);

            if (GameManager.instance.watchTowerManager.seq8JumpscareChasing == true)
            {
                GameManager.instance.watchTowerManager.seq8JumpscareChasing = false;
                GameManager.instance.watchTowerManager.StopChase();
                foreach(GameObject victim in GameManager.instance.watchTowerManager.runningSoundTriggers)
                {
                    victim.SetActive(true);
                }
            }

            lidOpened = false;
            
        }
        // The light goes off even when the close was refused, as long as the player is outside.
        if (isPlayerInside == false)
        {
            pottyLight.SetActive(false);
        }
    }

    public void CultistForceOpen()
    {
        // A cultist can force the door only during the haunting, and it takes the same path as a
        // player opening it.
        if (GameManager.instance.watchTowerManager.seq8JumpscareHaunting)
        {
            StartCoroutine(waitRelease(false));
            Open();
        }
    }

    public void PlayerInsideEntered()
    {
        isPlayerInside = true;
    }
    public void PlayerInsideExited()
    {
        isPlayerInside = false;
    }

    /// <summary>
    /// Opening takes effect at once: outside ambience, opaque door, and the player is no longer
    /// hidden. Closing only muffles and hides the player if they are still inside after the 0.2 s
    /// steps and the door did shut, and it checks twice so that someone entering late is still
    /// picked up.
    /// </summary>
    public IEnumerator waitRelease(bool closing)
    {
        if (closing == false)
        {
            GameManager.instance.audioMixer.SetFloat("Ambience", watchtowerManager.ambienceLevelOutside);

            // Renderer.materials returns a copy of the array, so the edited array must be assigned
            // back. Slot 0 takes the outside material and slot 1 the inside one, so the door needs
            // two material slots.
            Material[] mats = doorRend.materials;
            mats[0] = opaqueOutMat;
            mats[1] = opaqueInMat;
            doorRend.materials = mats;
            pottyLight.SetActive(false);
            micUI.SetActive(false);
            playerHiddenInside = false;
        }
        yield return new WaitForSeconds(0.2f);
        if (closing == true && isPlayerInside == true && opened == false)
        {
            GameManager.instance.audioMixer.SetFloat("Ambience", watchtowerManager.ambienceLevelInside);
        }
        yield return new WaitForSeconds(0.2f);
        // Releasing wait at 0.4 s lets the next door click through, whichever way the door moved.
        wait = false;
        if (closing == true && isPlayerInside == true && opened == false)
        {
            FadeMats();
            
        }
        yield return new WaitForSeconds(0.2f);
        if (closing == true && isPlayerInside == true && opened == false)
        {
            GameManager.instance.audioMixer.SetFloat("Ambience", watchtowerManager.ambienceLevelInside);
            FadeMats();
        }
    }
    private void FadeMats()
    {
        Material[] mats = doorRend.materials;
        mats[0] = fadeOutMat;
        mats[1] = fadeInMat;
        doorRend.materials = mats;
        pottyLight.SetActive(true);
        micUI.SetActive(true);
        playerHiddenInside = true;
    }

    public bool PlayerShoutedWhileHiding()
    {
        return true;
    }
}
