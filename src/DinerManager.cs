/*
 * Runs the diner sequence as a state machine on dinerState. Every frame it casts a ray from the
 * mouse through doorMask and reacts to clicks on the entrance, the washroom door, booth seats and
 * the pee trigger. Entering, leaving and sitting go through uIManager fade coroutines. Within this
 * class, only Start, PlayerEnterWashroom and PlayerExitWashroom write dinerState. Progress flags
 * such as waitressIntroDone, canGoToWashroom, canPlayerPee and playerPeed decide which clicks take
 * effect. Helpers tween doors, toggle NPC talk colliders, read the order from Yarn variables and
 * time the after-meal steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Yarn.Unity;

public class DinerManager : MonoBehaviour
{

    public GameObject dinerDoor;
    public LayerMask doorMask;
    public GameObject playerInside;
    public GameObject playerOutside;
    public GameObject playerSeat;
    public GameObject playerGetUpTransform;
    public GameObject playerSeatCollider;
    public Camera SeatCam;
    public DrivingCam drivingCam;
    public Waitress waitress;
    public bool washroomDoorOpen;
    public GameObject washroomDoorCollider;
    public PeeTrigger peeTrigger;
    public GameObject washroomDoorNormal;
    public BadGuyDiner badGuy;
    public Transform barDoor1;
    public Transform barDoor2;
    public Transform washroomDoor;
    public float foodOrder;
    public float drinkOrder;
    public DinerState dinerState;
    private InMemoryVariableStorage variableStorage;
    public DinerBooth[] booths;
    public DinerBooth originalBooth;
    public DinerBooth activeBooth;

    public bool playerLockedToSeat;

    public bool waitressIntroDone;
    public bool waitressOrderTaken;
    public bool playerPeed;

    public bool badGuyWaiting;
    public bool badGuyinWashroom;
    public bool badGuyGoingToWashroom;
    public bool playerFoodRecieved;
    public bool playerEaten;
    public bool playerWaitingForCheck;
    public bool dinerDone;

    public DinerNPC[] dinerNPCs;

    public AudioSource doorOpenAS;
    public AudioSource doorCloseAS;

    public bool canGoToWashroom = true;
    public bool canPlayerPee = true;
    public bool playerSittingFirstTime = true;

    public GameObject sac;
    public GameObject shovel;
    public GameObject badGuyFood;

    private void Awake()
    {

        // A FromMenu value of 1 turns test mode off once. The flag is then reset to 0 so it does
        // not carry into later loads.
        if (PlayerPrefs.GetInt("FromMenu", 0) == 1)
        {
            FindAnyObjectByType<TestingFirstScene>().inTestMode = false;
            PlayerPrefs.SetInt("FromMenu", 0);
        }

    }

    void Start()
    {
        dinerState = DinerState.PlayerOutside;
    }

    void Update()
    {
        // All states share one ray per frame. Each cast reaches 20 units but then needs
        // hit.distance under 1.5, or under 2 for the pee trigger, so the target must be both under
        // the cursor and close.
        Ray ray = Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition);
        RaycastHit hit;

        switch (dinerState)
        {
            //Player starts outside the diner
            case DinerState.PlayerOutside:

                //When player clicks the door, they enter the diner
                if (Physics.Raycast(ray, out hit, 20f, doorMask) && GameManager.instance.inputHandler.mouseLeftClickDown && !GameManager.instance.uIManager.inTransition && hit.collider.gameObject == dinerDoor.gameObject)
                {
                    // The raycast is the first test in the condition above, so hit is filled
                    // before hit.collider is read.
                    if (hit.distance < 1.5f)
                    {
                        StartCoroutine(GameManager.instance.uIManager.FadeToInsideDiner());

                        // Seats stay unclickable until the waitress intro is done.
                        if (waitressIntroDone == false)
                        {
                            TurnOffSeats();
                        } else
                        {
                            TurnOnSeats();
                        }
                        
                    }
                    
                }

            break;
            case DinerState.PlayerInside:
                //When player clicks the door, they leave the diner
                if (Physics.Raycast(ray, out hit, 20f, doorMask) && GameManager.instance.inputHandler.mouseLeftClickDown)
                {
                    if (hit.distance < 1.5f)
                    {
                        if (hit.collider.gameObject == dinerDoor.gameObject)
                        {
                            if (!GameManager.instance.uIManager.inTransition && !GameManager.instance.isConversing)
                            {
                                StartCoroutine(GameManager.instance.uIManager.FadeToOutsideDiner());
                                // Returning ends this frame's handling, so the same click cannot
                                // also reach the washroom or seat checks.
                                return;
                            }
                        }

                        if (hit.collider.gameObject == washroomDoorCollider.gameObject && canGoToWashroom && waitressIntroDone)
                        {
                            if (!washroomDoorOpen)
                            {
                                OpenBathroomDoor();
                            } else
                            {
                                CloseBathroomDoor();
                            }
                        }
                        

                        //Checks if player clicks any of the seats
                        foreach (DinerBooth item in booths)
                        {

                            // Records the booth as activeBooth and moves the waitress's
                            // headSittingTarget to that booth's camera before the fade to the seat
                            // starts.
                            if (hit.collider.gameObject == item.seatCollider)
                            {
                                if (!GameManager.instance.isConversing)
                                {
                                    activeBooth = item;
                                    GameManager.instance.dinerManager.waitress.headSittingTarget.position = item.movingCam.transform.position;
                                    StartCoroutine(GameManager.instance.uIManager.FadeToDinerSeat());
                                }
                                
                            }
                        }
                    }

                }

                break;
            case DinerState.PlayerSeated:
                if (!GameManager.instance.isConversing)
                {
                    // Space stands the player up only when no fade is running and the seat is not
                    // locked. A waitress still approaching is sent back to random walking.
                    if (GameManager.instance.inputHandler.spaceInput && !GameManager.instance.uIManager.inTransition && playerLockedToSeat == false)
                    {
                        StartCoroutine(GameManager.instance.uIManager.FadeToFPSDiner());
                        GameManager.instance.uIManager.controlsText.text = "";

                        if (waitress.state == Waitress.State.ApproachPlayer)
                        {
                            waitress.StartRandomWalk();
                        }
                    }

                    // Runs every frame while seated and not conversing, whether or not space was
                    // pressed, so activeBooth must already be set.
                    activeBooth.foodTray.EatFood();
                }

                break;
            case DinerState.InWashroom:
                if (Physics.Raycast(ray, out hit, 20f, doorMask) && GameManager.instance.inputHandler.mouseLeftClickDown)
                {
                    // With canPlayerPee false and playerPeed set, the click shows a subtitle
                    // instead. With both false, the click does nothing.
                    if (hit.distance < 2f && hit.collider.gameObject == peeTrigger.gameObject && !peeTrigger.isPeeing)
                    {
                        if (canPlayerPee)
                        {
                            peeTrigger.StartPee();
                        } else if (playerPeed)
                        {
                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "IWasDoneWithIt"));
                        }
                    } else if (hit.distance < 1.5f && hit.collider.gameObject == washroomDoorCollider.gameObject && canGoToWashroom)
                    {
                        if(!washroomDoorOpen)
                        {
                            OpenBathroomDoor();
                        } else
                        {
                            CloseBathroomDoor();
                        }
                    }
                    
                }
                break;
        }   
    }

    public void TurnOnSeats()
    {
        foreach (var item in booths)
        {
            item.seatCollider.SetActive(true);
        }
    }

    public void TurnOffSeats()
    {
        foreach (var item in booths)
        {
            item.seatCollider.SetActive(false);
        }
    }

    public void OpenBarDoors()
    {
        // Tweens to absolute world Y angles over 0.5 s. CloseBarDoors returns them to 0 and -180.
        barDoor1.DORotate(new Vector3(0, 87.61f, 0), 0.5f);
        barDoor2.DORotate(new Vector3(0, -271f, 0), 0.5f);
    }

    public void CloseBarDoors()
    {
        barDoor1.DORotate(new Vector3(0, 0, 0), 0.5f);
        barDoor2.DORotate(new Vector3(0, -180, 0), 0.5f);
    }

    public void DisableWashroomCollider()
    {
        BoxCollider bc = washroomDoorCollider.GetComponent<BoxCollider>();
        bc.enabled = false;
    }

    public void OpenBathroomDoor()
    {
        // washroomDoorOpen flips at once, not when the 0.5 s tween ends, so a click during the
        // swing turns the door back.
        washroomDoor.DOLocalRotate(new Vector3(0, -81f, 0), 0.5f);
        doorOpenAS.Play();
        washroomDoorOpen = true;
    }

    public void CloseBathroomDoor()
    {
        washroomDoor.DOLocalRotate(new Vector3(0, 0f, 0), 0.5f);
        doorCloseAS.Play();
        washroomDoorOpen = false;
    }

    [YarnCommand("SetOrder")]
    public void SetOrder()
    {
        variableStorage = FindObjectOfType<InMemoryVariableStorage>();
        variableStorage.TryGetValue<float>("$food_order", out foodOrder);
        variableStorage.TryGetValue<float>("$drink_order", out drinkOrder);
    }

    

    public void PlayerEnterWashroom()
    {
        dinerState = DinerState.InWashroom;
    }

    public void PlayerExitWashroom()
    {
        dinerState = DinerState.PlayerInside;
    }

    public void FinishEating()
    {
        StartCoroutine(_FinishEating());
    }

    /// <summary>
    /// Sends the bad guy to get up at 2 s, guarded so it happens only once. At 6 s it starts the
    /// waitress's finish-eating step, with no guard on that call.
    /// </summary>
    public IEnumerator _FinishEating()
    {
        yield return new WaitForSeconds(2f);
        if (GameManager.instance.dinerManager.badGuyGoingToWashroom == false)
        {
            GameManager.instance.dinerManager.badGuyGoingToWashroom = true;
            GameManager.instance.dinerManager.badGuy.GetUp();
        }

        yield return new WaitForSeconds(4f);
        waitress.StartGoFinishEating();
    }

    /// <summary>
    /// Disabling each BoxCollider takes the NPCs and the bad guy out of raycasts, so DinerNPC's
    /// click check can no longer hit them.
    /// </summary>
    public void TurnNPCDialogueOff()
    {
        foreach(var item in dinerNPCs)
        {
            BoxCollider bc = item.GetComponent<BoxCollider>();
            bc.enabled = false;
        }

        BoxCollider bc2 = badGuy.GetComponent<BoxCollider>();
        bc2.enabled = false;
    }

    public void TurnNPCDialogueOn()
    {
        foreach (var item in dinerNPCs)
        {
            BoxCollider bc = item.GetComponent<BoxCollider>();
            bc.enabled = true;
        }

        BoxCollider bc2 = badGuy.GetComponent<BoxCollider>();
        bc2.enabled = true;
    }

    public void BadGuyHides()
    {
        OpenBathroomDoor();
        StartCoroutine(GameManager.instance.rVController.OpenDoorBadGuy());
        GameManager.instance.rVController.CloseBathroomDoor();
        GameManager.instance.rVController.bathroomDoorJammed = true;
        badGuy.gameObject.SetActive(false);
        sac.SetActive(false);
        shovel.SetActive(false);
        badGuyFood.SetActive(false);
        OpenBathroomDoor();
    }

    /// <summary>
    /// Every 20 s, if the player still has not peed, shows a reminder and restarts itself. The
    /// chain ends at the first check that finds playerPeed true.
    /// </summary>
    public IEnumerator _PeeSub()
    {
        yield return new WaitForSeconds(20);
        if (!playerPeed)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ReallyPee"), 5);
            StartCoroutine(_PeeSub());
        }
        
        
    }

    /// <summary>
    /// PlayerAway has no case in Update, so clicks do nothing while it is set.
    /// </summary>
    public enum DinerState
    {
        PlayerAway,
        PlayerOutside,
        PlayerInside,
        PlayerSeated,
        InWashroom,
    }
}
