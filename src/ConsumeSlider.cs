using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar that fills while the player eats or drinks, then hides.
/// </summary>
public class ConsumeSlider : MonoBehaviour
{
    public Slider slider;

    public void Slider(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Fill(seconds));
    }

    IEnumerator Fill(float seconds)
    {
        slider.gameObject.SetActive(true);
        slider.value = 0;
        float timer = 0;
        while (timer < seconds)
        {
            timer += Time.deltaTime;
            slider.value = timer / seconds;
            yield return null;
        }
        slider.gameObject.SetActive(false);
    }
}
