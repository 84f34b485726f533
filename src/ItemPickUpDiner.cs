/*
 * Lets the player pick up one diner item at a time and throw it. Update builds a ray from the
 * mouse each frame, then checks two things in order. First, a throw: the held item is released
 * with physics and a forward push, and the method returns, so a throw and a pickup never happen in
 * the same frame. Second, a pickup: a left click on a tagged object within 1.8 units parents it to
 * the hand anchor and stores its type. Fields written by one branch and read by the other are
 * `currentItem`, `currentItemType` and `inHand`. `bag` is written for every item type, not only
 * bags.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ItemPickUpDiner : MonoBehaviour
{
    /// <summary>
    /// Rebuilt every Update from the current mouse position through `cam`.
    /// </summary>
    Ray ray;
    public bool inHand;
    public Transform itemHere;
    public Transform playerCam;

    public Camera cam;
    public GameObject currentItem;
    public GameObject flashLightItem;

    /// <summary>
    /// Raised on pickup only when the item is not named "Item Picked".
    /// </summary>
    public int itemsPickCount;
    /// <summary>
    /// Set to 1 on every pickup rather than increased, and lowered by one on each throw.
    /// </summary>
    public int inHandCount;
    public enum CurrentItemType {Bag, Napkin, Salt, Pepper, Ketchup}
    public CurrentItemType currentItemType;

    public AudioSource pickUpAS;
    public AudioClip pickupClip;

    /// <summary>
    /// True only while a Bag-tagged item is held. Other item types leave it unchanged.
    /// </summary>
    public bool inHandBag;
    public GameObject bag;

    private void Update()
    {
        ray = cam.ScreenPointToRay(Input.mousePosition);

        // Throwing needs an item in hand, the game not paused, and the throw input from
        // GameManager's input handler.
        if (inHand == true && !GameManager.instance.isPaused && GameManager.instance.inputHandler.gDown == true)
        {
            if (currentItemType == CurrentItemType.Bag)
            {
                // The item is unparented first so its Rigidbody moves in world space instead of
                // following the hand.
                currentItem.transform.parent = null;
                // A Rigidbody is added if the item has none. Otherwise the kinematic flag set at
                // pickup is cleared so physics takes over again.
                if (currentItem.GetComponent<Rigidbody>() == null)
                {
                    currentItem.AddComponent<Rigidbody>();
                }
                else
                {
                    currentItem.GetComponent<Rigidbody>().isKinematic = false;
                }

                GameManager.instance.uIManager.controlsText.text = "";
                // One force of magnitude 200 along the camera's forward direction, applied in this
                // single frame.
                currentItem.GetComponent<Rigidbody>().AddForce((playerCam.forward) * (200));
                if (currentItem.GetComponent<AudioSource>())
                {
                    // The item's own sound plays 0.2 seconds after the throw, through
                    // PlayAudioOnThrow.
                    StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
                }
                inHand = false;
                inHandBag = false;
                inHandCount--;
                // Only bags do this. If an RV controller exists and the bag is not flagged as
                // outside it, the thrown bag is reparented to the RV so it moves with it.
                if (GameManager.instance.rVController != null && !GameManager.instance.rVController.bagOutsideRV)
                {
                    currentItem.transform.parent = GameManager.instance.rVController.transform;
                }
                return;
            }
            else if (currentItemType == CurrentItemType.Napkin)
            {
                // Napkin, Salt, Pepper and Ketchup repeat the Bag throw steps, without clearing
                // `inHandBag` and without the RV reparenting.
                currentItem.transform.parent = null;
                if (currentItem.GetComponent<Rigidbody>() == null)
                {
                    currentItem.AddComponent<Rigidbody>();
                }
                else
                {
                    currentItem.GetComponent<Rigidbody>().isKinematic = false;
                }

                GameManager.instance.uIManager.controlsText.text = "";
                currentItem.GetComponent<Rigidbody>().AddForce((playerCam.forward) * (200));
                if (currentItem.GetComponent<AudioSource>())
                {
                    StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
                }
                inHand = false;
                inHandCount--;
                return;
            }
            else if (currentItemType == CurrentItemType.Salt)
            {
                currentItem.transform.parent = null;
                if (currentItem.GetComponent<Rigidbody>() == null)
                {
                    currentItem.AddComponent<Rigidbody>();
                }
                else
                {
                    currentItem.GetComponent<Rigidbody>().isKinematic = false;
                }

                GameManager.instance.uIManager.controlsText.text = "";
                currentItem.GetComponent<Rigidbody>().AddForce((playerCam.forward) * (200));
                if (currentItem.GetComponent<AudioSource>())
                {
                    StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
                }
                inHand = false;
                inHandCount--;
                return;
            }
            else if (currentItemType == CurrentItemType.Pepper)
            {
                currentItem.transform.parent = null;
                if (currentItem.GetComponent<Rigidbody>() == null)
                {
                    currentItem.AddComponent<Rigidbody>();
                }
                else
                {
                    currentItem.GetComponent<Rigidbody>().isKinematic = false;
                }

                GameManager.instance.uIManager.controlsText.text = "";
                currentItem.GetComponent<Rigidbody>().AddForce((playerCam.forward) * (200));
                if (currentItem.GetComponent<AudioSource>())
                {
                    StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
                }
                inHand = false;
                inHandCount--;
                return;
            }
            else if (currentItemType == CurrentItemType.Ketchup)
            {
                currentItem.transform.parent = null;
                if (currentItem.GetComponent<Rigidbody>() == null)
                {
                    currentItem.AddComponent<Rigidbody>();
                }
                else
                {
                    currentItem.GetComponent<Rigidbody>().isKinematic = false;
                }

                GameManager.instance.uIManager.controlsText.text = "";
                currentItem.GetComponent<Rigidbody>().AddForce((playerCam.forward) * (200));
                if (currentItem.GetComponent<AudioSource>())
                {
                    StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
                }
                inHand = false;
                inHandCount--;
                return;
            }
        }

        // Pickup needs an empty hand, the game not paused, and the left-click input.
        if (!inHand && !GameManager.instance.isPaused && GameManager.instance.inputHandler.mouseLeftClickDown == true)
        {
            // The mouse ray has no distance limit. Reach is checked next instead.
            if(Physics.Raycast(ray, out RaycastHit raycastHit))
            {
                // Reach is measured from the hit object's pivot to this transform, not from the
                // hit point. An object whose pivot is more than 1.8 units away is ignored even if
                // its surface is close.
                if (Vector3.Distance(raycastHit.collider.gameObject.transform.position, transform.position) < 1.8f)
                {
                    if (raycastHit.collider.gameObject.tag == "Bag")
                    {
                        currentItem = raycastHit.collider.gameObject;
                        // GetItemInHand parents the item to `itemHere` and zeroes its local pose.
                        // The lines below then replace that pose with an offset for each type.
                        GetItemInHand(currentItem);

                        if (currentItem.GetComponent<Rigidbody>())
                        {
                            // Making the body kinematic keeps gravity and collisions from pulling
                            // the item out of the hand while it is parented.
                            currentItem.GetComponent<Rigidbody>().isKinematic = true;
                        }

                        // The on-screen controls text is switched to the localized throw prompt.
                        GameManager.instance.uIManager.controlsText.text = $"{F2FLocalizedText.GetLocalizedText("ep4_controls", "GtoThrow")}";

                        if (currentItem.transform.name != "Item Picked")
                        {
                            itemsPickCount++;
                        }

                        currentItem.transform.localPosition = new Vector3(0.15f, 0f, 0.15f);
                        currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 25.3f, 0f));
                        currentItemType = CurrentItemType.Bag;
                        inHand = true;
                        inHandBag = true;
                        pickUpAS.PlayOneShot(pickupClip, 0.1f);
                        inHandCount = 1;
                        // Every item type stores itself here, so this holds the last item picked
                        // up, whatever its type.
                        bag = currentItem;
                    }
                    else if (raycastHit.collider.gameObject.tag == "Napkin")
                    {
                        currentItem = raycastHit.collider.gameObject;
                        GetItemInHand(currentItem);

                        if (currentItem.GetComponent<Rigidbody>())
                        {
                            currentItem.GetComponent<Rigidbody>().isKinematic = true;
                        }

                        GameManager.instance.uIManager.controlsText.text = $"{F2FLocalizedText.GetLocalizedText("ep4_controls", "GtoThrow")}";

                        if (currentItem.transform.name != "Item Picked")
                        {
                            itemsPickCount++;
                        }

                        currentItem.transform.localPosition = new Vector3(0.09f, -0.06f, 0.06f);
                        // Napkin, Ketchup, Salt and Pepper all use this pose. A Y of -513.4
                        // degrees gives the same rotation as -153.4, since -513.4 + 360 = -153.4.
                        currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -513.4f, 0f));
                        currentItemType = CurrentItemType.Napkin;
                        inHand = true;
                        pickUpAS.PlayOneShot(pickupClip, 0.1f);
                        inHandCount = 1;
                        bag = currentItem;
                    }
                    else if (raycastHit.collider.gameObject.tag == "Ketchup")
                    {
                        currentItem = raycastHit.collider.gameObject;
                        GetItemInHand(currentItem);

                        if (currentItem.GetComponent<Rigidbody>())
                        {
                            currentItem.GetComponent<Rigidbody>().isKinematic = true;
                        }

                        GameManager.instance.uIManager.controlsText.text = $"{F2FLocalizedText.GetLocalizedText("ep4_controls", "GtoThrow")}";

                        if (currentItem.transform.name != "Item Picked")
                        {
                            itemsPickCount++;
                        }

                        currentItem.transform.localPosition = new Vector3(0.09f, -0.06f, 0.06f);
                        currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -513.4f, 0f));
                        currentItemType = CurrentItemType.Ketchup;
                        inHand = true;
                        pickUpAS.PlayOneShot(pickupClip, 0.1f);
                        inHandCount = 1;
                        bag = currentItem;
                    }
                    else if (raycastHit.collider.gameObject.tag == "Salt")
                    {
                        currentItem = raycastHit.collider.gameObject;
                        GetItemInHand(currentItem);

                        if (currentItem.GetComponent<Rigidbody>())
                        {
                            currentItem.GetComponent<Rigidbody>().isKinematic = true;
                        }

                        GameManager.instance.uIManager.controlsText.text = $"{F2FLocalizedText.GetLocalizedText("ep4_controls", "GtoThrow")}";

                        if (currentItem.transform.name != "Item Picked")
                        {
                            itemsPickCount++;
                        }

                        currentItem.transform.localPosition = new Vector3(0.09f, -0.06f, 0.06f);
                        currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -513.4f, 0f));
                        currentItemType = CurrentItemType.Salt;
                        inHand = true;
                        pickUpAS.PlayOneShot(pickupClip, 0.1f);
                        inHandCount = 1;
                        bag = currentItem;
                    }
                    else if (raycastHit.collider.gameObject.tag == "Pepper")
                    {
                        currentItem = raycastHit.collider.gameObject;
                        GetItemInHand(currentItem);

                        if (currentItem.GetComponent<Rigidbody>())
                        {
                            currentItem.GetComponent<Rigidbody>().isKinematic = true;
                        }

                        GameManager.instance.uIManager.controlsText.text = $"{F2FLocalizedText.GetLocalizedText("ep4_controls", "GtoThrow")}";

                        if (currentItem.transform.name != "Item Picked")
                        {
                            itemsPickCount++;
                        }

                        currentItem.transform.localPosition = new Vector3(0.09f, -0.06f, 0.06f);
                        currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -513.4f, 0f));
                        currentItemType = CurrentItemType.Pepper;
                        inHand = true;
                        pickUpAS.PlayOneShot(pickupClip, 0.1f);
                        inHandCount = 1;
                        bag = currentItem;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.2 seconds of scaled time, then plays the given source once.
    /// </summary>
    IEnumerator PlayAudioOnThrow(AudioSource AS)
    {
        yield return new WaitForSeconds(0.2f);
        AS.Play();
    }

    void GetItemInHand(GameObject item)
    {
        // Parents to the hand anchor and resets local position and rotation to zero, so the item
        // sits exactly at `itemHere`.
        item.transform.parent = itemHere;
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}
