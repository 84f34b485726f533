/*
 * While the compass is held, right-click toggles the lid with a quarter-second DOTween rotation.
 * Each frame, the needle's local Y angle counters the player's heading.
 */
using DG.Tweening;
using UnityEngine;

public class Compass : MonoBehaviour
{
    public Transform compassLid;
    public bool lidOpen;

    public Transform compassNeedle;

    private Vector3 rotationAtStart;
    public float speed;
    // Start is called before the first frame update
    public void Start()
    {
        rotationAtStart = compassNeedle.localEulerAngles;
    }

    // Update is called once per frame
    public void Update()
    {
        if (GameManager.instance.itemPickUp.inHandCompass)
        {
                if (Input.GetMouseButtonDown(1)) // open or close lid.
                {
                    if (lidOpen)
                    {
                        CloseLid();
                    }
                    else
                    {
                        OpenLid();
                    }

                    // The flag flips only after the tween starts, so the branch above reads the
                    // state from before the click.
                    lidOpen = !lidOpen;


                }
                // Needle Y is 220 minus player yaw: yaw 0 gives 220 and yaw 90 gives 130, so the
                // needle turns against the player.
                compassNeedle.localEulerAngles = new Vector3(compassNeedle.localEulerAngles.x, -GameManager.instance.firstPersonController.transform.eulerAngles.y + 240 - 20, compassNeedle.localEulerAngles.z);

        }
    }

    public void OpenLid()
    {
        compassLid.DOLocalRotate(new Vector3(00, 00, 00), 0.25f);

    }

    public void CloseLid()
    {
        // -90 on X is the closed pose and 0 is open.
        compassLid.DOLocalRotate(new Vector3(-90, 00, 00), 0.25f);
    }
    
}
