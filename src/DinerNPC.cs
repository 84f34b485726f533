/*
 * Lets the player start a Yarn conversation by clicking a seated diner NPC, and poses the NPC
 * while talking. In Normal state, Update checks each frame for a close click. A click freezes the
 * animator, hands the camera and cursor to the dialogue and switches to Talking, where the camera
 * zooms in and turns toward lookHere. The ExitConversationNPC command undoes this. Head-rig blends
 * run as coroutines. When a disableAnim blend ends with the animator running, the animator is
 * switched off and HeadMovement shakes the head and arms with Perlin noise around the pose
 * captured then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Yarn.Unity;
using UnityEngine.Animations.Rigging;

public class DinerNPC : MonoBehaviour
{
    public string dialogueNode;
    private Animator animator;
    public LayerMask layerMask;
    public bool conversing;
    public Rig head;
    private float fovAtStart;
    public Transform lookHere;
    private float lerpSpeed = 3f;
    public AudioSource eatingAS;
    public AudioSource creepyAS;

    public State state;

    public Transform headPosition;
    public float amplitudeX = 1f;
    public float frequencyX = 1f;
    public float amplitudeY = 1f;
    public float frequencyY = 1f;

    public float amplitudeHeadX = 1f;
    public float frequencyHeadX = 1f;
    public float amplitudeHeadY = 1f;
    public float frequencyHeadY = 1f;

    public Transform arm1;
    public Transform arm2;

    public float amplitudeArmX = 1f;
    public float frequencyArmX = 1f;
    public float amplitudeArmY = 1f;
    public float frequencyArmY = 1f;
    public Vector3 refAngleHead;
    public Vector3 refAngleArm1;
    public Vector3 refAngleArm2;

    public bool applyHeadMovement;

    void Start()
    {
        // Captured once, so the Talking zoom always aims 20 below the field of view at Start, for
        // example 60 to 40.
        fovAtStart = GameManager.instance.fpCamera.fieldOfView;
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (applyHeadMovement)
        {
            HeadMovement();
        }
            
        switch (state)
        {
            //Talk to the NPC
            case State.Normal:
                GeneralDialogue();
                break;
            

            case State.Talking:
                // Lerping by deltaTime * 3 closes a fixed share of the remaining gap each frame,
                // so the zoom and turn ease toward their targets.
                GameManager.instance.fpCamera.fieldOfView = Mathf.Lerp(GameManager.instance.fpCamera.fieldOfView, fovAtStart - 20, Time.deltaTime * lerpSpeed);

                // Calculate the direction to the look target.
                
                Vector3 lookTarget = lookHere.position - GameManager.instance.fpCamera.transform.position;
                // Calculate the rotation needed to point the camera in the look direction.
                GameManager.instance.fpCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.fpCamera.transform.rotation, Quaternion.LookRotation(lookTarget), Time.deltaTime * lerpSpeed);
                break;
        }
            
    }

    public void GeneralDialogue()
    {
        Ray ray = Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 20f, layerMask))
        {
            if (GameManager.instance.inputHandler.mouseLeftClickDown)
            {
                // Talking starts only on a click within 1.5 units on this NPC's own collider, and
                // only when no other conversation is running.
                if (hit.distance < 1.5f)
                {
                    if (hit.collider.gameObject == this.gameObject)
                    {
                        if (!GameManager.instance.isConversing)
                        {
                            // Stops this NPC's coroutines, such as an unfinished head blend, so
                            // two blends do not write head.weight at once.
                            StopAllCoroutines();
                            GameManager.instance.phone.ClosePhone();
                            // Speed 0 holds the current pose. The blend below then switches the
                            // animator off and starts HeadMovement.
                            animator.speed = 0f;
                            GameManager.instance.firstPersonController.enabled = false;
                            GameManager.instance.ShowCursor();
                            conversing = true;
                            GameManager.instance.isConversing = true;
                            GameManager.instance.uIManager.StartDialogue(dialogueNode);
                            UpdateHeadRig(head, .8f, .25f, true);
                            state = State.Talking;
                            GameManager.instance.uIManager.controlsText.text = "";

                            // A waitress still approaching before her intro is sent walking.
                            // ExitConversation sends her back to approaching.
                            if(GameManager.instance.dinerManager.waitress.state == Waitress.State.ApproachPlayer &&  GameManager.instance.dinerManager.waitressIntroDone == false)
                            {
                                GameManager.instance.dinerManager.waitress.StartRandomWalk();
                            }

                            if (eatingAS != null)
                            {
                                eatingAS.Pause();
                            }
                        }

                    }

                }
            }


        }
    }

    [YarnCommand("ExitConversationNPC")]
    public void ExitConversation()
    {
        conversing = false;
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.HideCursor();
        GameManager.instance.isConversing = false;
        GameManager.instance.uIManager.EndDialogue();
        UpdateHeadRig(head, 0, .25f, true);
        animator.speed = 1f;
        state = State.Normal;

        if(GameManager.instance.dinerManager.waitressIntroDone ==false)
        {
            GameManager.instance.dinerManager.waitress.StartApproachState();
        }

        if (eatingAS != null)
        {
            eatingAS.Play();
        }
    }

    [YarnCommand("PlayCreepySFX")]
    public void PlayCreepyAS()
    {
        creepyAS.Play();
    }

    public void UpdateHeadRig(Rig head, float weight, float duration, bool disableAnim = false)
    {
        StartCoroutine(_UpdateHeadRig(head, weight, duration, disableAnim));
    }

    private IEnumerator _UpdateHeadRig(Rig head, float weight, float duration, bool disableAnim = false)
    {
        // later records whether the animator was running at the start. Entering a conversation, it
        // is running, so after the blend it is disabled and noise starts. Exiting, it is disabled,
        // so it is re-enabled with noise off and left on at the end.
        bool later = true;
        if(animator.enabled == false)
        {
            animator.enabled = true;
            later = false;
            applyHeadMovement = false;
        }

        

        float timer = 0;
        float initialWeight = head.weight;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float val = Mathf.Lerp(initialWeight, weight, timer / duration);
            head.weight = val;
            yield return null;
        }

        head.weight = weight;

        if (disableAnim)
        {
            if (later)
            {
                animator.enabled = false;
                applyHeadMovement = true;
                // These angles become the centre of the noise, so the shake stays around the pose
                // held when the animator stopped.
                refAngleHead = headPosition.localEulerAngles;
                refAngleArm1 = arm1.localEulerAngles;
                refAngleArm2 = arm2.localEulerAngles;
            }
            
        }
    }

    /// <summary>
    /// PerlinNoise gives roughly 0 to 1, and subtracting 0.5 centres it. With amplitude 10, offsets
    /// stay within about ±5 degrees of the reference angle.
    /// </summary>
    public void HeadMovement()
    {
        // Generate Perlin noise for X and Y rotation angles
        float noiseX = amplitudeHeadX * (Mathf.PerlinNoise(Time.time * frequencyHeadX, 1f) - 0.5f);
        float noiseY = amplitudeHeadY * (Mathf.PerlinNoise(1f, Time.time * frequencyHeadY) - 0.5f);
        float noiseZ = amplitudeHeadY * (Mathf.PerlinNoise(1f, Time.time * frequencyHeadY) - 0.5f);

        Vector3 startingPositionEuler = new Vector3(refAngleHead.x + noiseX, refAngleHead.y + noiseY, refAngleHead.z + noiseZ);

        // Apply the generated rotation angles to the shake target position
        headPosition.localRotation = Quaternion.Euler(startingPositionEuler.x, startingPositionEuler.y, startingPositionEuler.z);

        noiseX = amplitudeArmX * (Mathf.PerlinNoise(Time.time * frequencyArmX, 1f) - 0.5f);
        noiseY = amplitudeArmY * (Mathf.PerlinNoise(1f, Time.time * frequencyArmY) - 0.5f);
        noiseZ = amplitudeArmY * (Mathf.PerlinNoise(1f, Time.time * frequencyArmY) - 0.5f);


        // Both arms receive the same noise offsets, each added to its own reference angles.
        startingPositionEuler = new Vector3(refAngleArm1.x + noiseX, refAngleArm1.y + noiseY, refAngleArm1.z + noiseZ);

        // Apply the generated rotation angles to the shake target position
        arm1.localRotation = Quaternion.Euler(startingPositionEuler.x, startingPositionEuler.y, startingPositionEuler.z);

        startingPositionEuler = new Vector3(refAngleArm2.x + noiseX, refAngleArm2.y + noiseY, refAngleArm2.z + noiseZ);
        arm2.localRotation = Quaternion.Euler(startingPositionEuler.x, startingPositionEuler.y, startingPositionEuler.z);
    }

    public enum State { Normal, Talking}

}
