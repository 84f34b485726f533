/*
 * Shows a localized fell-off-map subtitle when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class fellOffTheMap : MonoBehaviour
{
    public void OnTriggerEnter(Collider col)
    {
        if(col.transform.tag == "Player")
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "FellOffMap"));
        }
    }
}
