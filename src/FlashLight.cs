/*
 * Controls a handheld flashlight: while it is held, mouse movement turns it within a small range
 * around a fixed base angle, and public methods switch its light object on or off with a sound.
 * The on and off calls are ignored during conversations, while ForceTurnOff always works,
 * silently.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour
{ 

	public GameObject lightComp;
    public bool isOn;

    public AudioClip onClip;
    public AudioClip offClip;
    public AudioSource AS;
    public bool inHand;
    public float xRotation;
    public float yRotation;
    private float iPlayerYRot;


    void Start()
    {
        AS = GetComponent<AudioSource>();
    }


    void Update()
    {
        // Reads the mouse axes directly, not through the GameManager input handler.
        if(inHand && !GameManager.instance.isPaused && !GameManager.instance.isConversing)
        {
            float mouseX = Input.GetAxis("Mouse X") * 100 * Time.deltaTime;
            float mouseY = Input.GetAxis("Mouse Y") * 100 * Time.deltaTime;

            //increases / decreases y
            xRotation += mouseY;
            //restricts movement to certain value
            xRotation = Mathf.Clamp(xRotation, -10, 10);
            yRotation += mouseX;
            // Offsets stay within ±10 and ±20 degrees of the base angles; a yRotation of 18 plus a
            // mouse step of 5 clamps to 20, giving a yaw of -60.
            yRotation = Mathf.Clamp(yRotation, -20, 20);
            //applies to flashlight transform
            transform.localEulerAngles = new Vector3(285 + xRotation, -80 + yRotation, -81.25f);
        }
    }

    public void TurnFlashlightOn()
    {
        if (GameManager.instance.isConversing)
        { return; }
        // Acting only on a change of state keeps a repeated call from replaying the sound.
        if (isOn == false)
        {
            isOn = true;
            lightComp.SetActive(true);
            AS.PlayOneShot(onClip);
        }
    }
    public void TurnFlashlightOff()
    {
        if(GameManager.instance.isConversing)
        { return; }
        if (isOn == true)
        {
            isOn = false;
            lightComp.SetActive(false);
            AS.PlayOneShot(offClip);


        }
    }

    public void ForceTurnOff()
    {
        isOn = false;
        lightComp.SetActive(false);
    }
    /// <summary>
    /// Performs one aiming step whatever the held, paused or conversing state.
    /// </summary>
    public void AtStart()
    {
        float mouseX = Input.GetAxis("Mouse X") * 100 * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * 100 * Time.deltaTime;

        //increases / decreases y
        xRotation += mouseY;
        //restricts movement to certain value
        xRotation = Mathf.Clamp(xRotation, -10, 10);
        yRotation += mouseX;
        yRotation = Mathf.Clamp(yRotation, -20, 20);
        //applies to flashlight transform
        transform.localEulerAngles = new Vector3(285 + xRotation, -80 + yRotation, -81.25f);
    }
}
