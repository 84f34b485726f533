/*
 * Turns the shared microphone level from micInput into decibels each frame. It colours a fill
 * image by loudness band, sets `shouted` for the loudest band, and moves a slider smoothly toward
 * a remapped level.
 */
using UnityEngine;
using UnityEngine.UI;

public class micProcess : MonoBehaviour
{
    public float db;
    public Slider soundSlider;
    float silderValueFinal;
    float silderValueRaw;
    public Image fill;
    public float rr;
    public bool shouted;
    
    void Start()
    {

    }

    void Update()
    {
        // MicLoudness is a squared peak, so a level of 0.01 gives 20 × log10(0.01) = -40 dB. A
        // level of 0 gives negative infinity.
        db = 20f * Mathf.Log10(Mathf.Abs(micInput.MicLoudness));
        if(fill && fill.gameObject.activeInHierarchy)
        {
            // Above -20 and below 1 counts as a shout (red). Between -65 and -20 is yellow.
            // Anything else, including exactly -20, is white.
            if (db < 1 && db > -20)
            {
                fill.color = Color.red;
                shouted = true;
                
            }
            else if (db < -20 && db > -65)
            {
                fill.color = Color.yellow;
                shouted = false;
            }
            else
            {
                fill.color = Color.white;
                shouted = false;
            }
        }
        

        silderValueRaw = db.Remap( -150, -5, 0, 1);
        // The slider moves toward the new value by at most `rr` per second, which smooths sudden
        // jumps.
        silderValueFinal = Mathf.MoveTowards(silderValueFinal, silderValueRaw, rr * Time.deltaTime);

        soundSlider.value = silderValueFinal;
        

    }
}
