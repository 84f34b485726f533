using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Runs the trail start: the chapter is saved for the main menu, the guard-house door opens and
/// closes for the ranger, the stranger shows at the window, and once the ranger has handed over
/// the flashlight the trail leads on to the watchtower's first night.
/// </summary>
public class TrailStartManager : MonoBehaviour
{
    public enum State { Normal, Leaving }
    public State state;

    public ParkRangerTrailStart parkRanger;
    public BagGuyTrailStart badGuy;

    public bool flashLightRecieved;
    public bool guardHouseDoorOpen;
    public bool isPlayerInside;

    public Transform guardHouseDoor;
    public Vector3 doorOpenAngles = new Vector3(0f, -90f, 0f);
    public AudioSource doorOpenAS;
    public AudioSource doorCloseAS;

    /// <summary>
    /// How long the stranger stays at the window before he walks away.
    /// </summary>
    public float badGuyAtWindowTime = 6f;

    void Start()
    {
        PlayerPrefs.SetInt("Billy", 1);
    }

    public void OpenGuardHouseDoor()
    {
        guardHouseDoorOpen = true;
        guardHouseDoor.DOLocalRotate(doorOpenAngles, 1f).SetEase(Ease.InOutCubic);
        doorOpenAS.Play();
    }

    public void CloseGuardHouseDoor()
    {
        guardHouseDoorOpen = false;
        guardHouseDoor.DOLocalRotate(Vector3.zero, 1f).SetEase(Ease.InOutCubic);
        doorCloseAS.Play();
    }

    // Fired by the guard house's trigger area.
    public void PlayerEnteredGuardHouse()
    {
        isPlayerInside = true;
    }

    public void PlayerLeftGuardHouse()
    {
        isPlayerInside = false;
    }

    /// <summary>
    /// The stranger walks up to the guard-house window, stays a while, then walks away.
    /// </summary>
    public IEnumerator BadGuy()
    {
        badGuy.StartWalking();
        yield return new WaitForSeconds(badGuyAtWindowTime);
        badGuy.StartWalkingAway();
    }

    /// <summary>
    /// Fired by the trail's trigger past the gate. Only with the ranger's flashlight does the trail
    /// lead on, to the first night at the watchtower.
    /// </summary>
    public void EnterTrail()
    {
        if (!flashLightRecieved || state == State.Leaving)
        {
            return;
        }
        state = State.Leaving;
        PlayerPrefs.SetInt("StartSeq", 1);
        GameManager.instance.uIManager.FadeOut("Watchtower");
    }
}
