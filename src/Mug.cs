using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The coffee held on the balcony in the third chapter. While enabled, a click takes a sip when a
/// sip is due; after each sip the next click takes a photo, until enough photos are taken and the
/// player may get up.
/// </summary>
public class Mug : MonoBehaviour
{
    public AudioSource sipAS;
    public Vector3 sipAngles = new Vector3(-45f, 0f, 0f);
    public int photosToTake = 2;

    bool sipping;

    void Update()
    {
        WatchTowerManager tower = GameManager.instance.watchTowerManager;
        if (tower.seq3NextSip && !sipping && !GameManager.instance.isConversing && !GameManager.instance.uIManager.inTransition
            && GameManager.instance.inputHandler.mouseLeftClickDown)
        {
            StartCoroutine(Sip(tower));
        }
    }

    IEnumerator Sip(WatchTowerManager tower)
    {
        sipping = true;
        GameManager.instance.uIManager.controlsText.text = "";
        Vector3 restAngles = transform.localEulerAngles;
        transform.DOLocalRotate(sipAngles, 0.75f).SetEase(Ease.InOutCubic);
        sipAS.Play();
        yield return new WaitForSeconds(1.5f);
        transform.DOLocalRotate(restAngles, 0.75f).SetEase(Ease.InOutCubic);
        yield return new WaitForSeconds(0.75f);

        tower.seq3NextSip = false;
        if (tower.clicks >= photosToTake)
        {
            tower.seq3CanGetOff = true;
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");
        }
        else
        {
            tower.seq3NextClick = true;
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "TakePhoto");
        }
        sipping = false;
    }
}
