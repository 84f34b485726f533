/*
 * Sets the RV controller's playerInsideRV to this volume's inside flag whenever a Player-tagged
 * collider enters; exits change nothing.
 */
using UnityEngine;

public class CheckPlayerInRV : MonoBehaviour
{
    public bool inside;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {

            if (inside)
            {
                GameManager.instance.rVController.playerInsideRV = true;
            }
            else
            {
                GameManager.instance.rVController.playerInsideRV = false;
            }
        }

    }
}
