/*
 * Animates a window blind's first blend shape toward 100 while a Player-tagged collider is inside
 * this trigger and back toward 0 after it leaves, playing matching clips and optionally setting or
 * clearing the controls hint. Both directions step the shared mSize.
 */
using UnityEngine;

public class openBlinds : MonoBehaviour
{
    public SkinnedMeshRenderer blind;
    public AudioSource blindSound;
    public AudioClip upSound;
    public AudioClip downSound;

    /// <summary>
    /// Current weight, starting at 0 so the blind begins at rest.
    /// </summary>
    private float mSize;

    public string windowCode;
    private bool aroundWindow;
    float db;

    [Range(0f, 1f)]
    public float blindVolume = 0.5f;

    public bool dontAffectControlText;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Cancelling the opposite loop first stops both from stepping mSize at once.
            CancelInvoke("ScaleDown");
			InvokeRepeating("ScaleUp", 0f, 0.005f);

            blindSound.Stop();
            blindSound.PlayOneShot(upSound, blindVolume);

            if (dontAffectControlText == false)
            {
                GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Crouch");
            }

            aroundWindow = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            CancelInvoke("ScaleUp");
            InvokeRepeating("ScaleDown", 0f, 0.005f);

            blindSound.PlayOneShot(downSound, blindVolume);

            if (dontAffectControlText == false)
            {
                GameManager.instance.uIManager.controlsText.text = "";
            }
            
            aroundWindow = false;
        }
    }

    void ScaleUp()
	{

		if (mSize >= 100f)
        {
            CancelInvoke("ScaleUp");
            return;
        }

        // Post-increment writes the old value: at 99 it writes 99 and leaves mSize at 100, so the
        // next call stops.
        blind.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, mSize++);
	}

    void ScaleDown()
	{

		if (mSize <= 0f)
		{
			CancelInvoke("ScaleDown");
			return;
		}

        // Likewise, the last weight written is 1 as mSize reaches 0.
        blind.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, mSize--);
	}
}
