using DG.Tweening;
using UnityEngine;

/// <summary>
/// A window board of the tower. Open and Close swing it; the AtStart versions snap it for a
/// chapter's start.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class TowerSunBlind : MonoBehaviour
{
    public bool isOpen;

    public Vector3 openAngles = new Vector3(-80f, 0f, 0f);
    public Vector3 closedAngles = Vector3.zero;
    public float duration = 0.75f;
    public AudioSource blindAS;

    public void Open()
    {
        isOpen = true;
        transform.DOLocalRotate(openAngles, duration).SetEase(Ease.InOutCubic);
        blindAS.Play();
    }

    public void Close()
    {
        isOpen = false;
        transform.DOLocalRotate(closedAngles, duration).SetEase(Ease.InOutCubic);
        blindAS.Play();
    }

    public void OpenAtStart()
    {
        isOpen = true;
        transform.localEulerAngles = openAngles;
    }

    public void CloseAtStart()
    {
        isOpen = false;
        transform.localEulerAngles = closedAngles;
    }
}
