/*
 * Copies the sprite shown by another Image onto this component's image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpdatePhoneImage : MonoBehaviour
{
    public Image image;
    public void UpdateImage(Image changeTo)
    {
        image.sprite = changeTo.sprite;
    }
}
