/*
 * Fires Unity events when one chosen object enters, leaves or stays in this trigger, pairing enter
 * with exit through a flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTrigger : MonoBehaviour
{
    public GameObject enterGameObject;
    public UnityEvent triggerEvent, triggerEventExit, triggerEventStay;
    public bool onlyOnce;
    /// <summary>
    /// While true, repeat enters are ignored and exits are honoured.
    /// </summary>
    bool entered;
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == enterGameObject && !entered)
        {
            entered = true;
            triggerEvent.Invoke();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == enterGameObject && entered)
        {
            // With onlyOnce the flag stays set, so enter never fires again, though each later exit
            // still does.
            if(!onlyOnce)
            {
                entered = false;
            }
            triggerEventExit.Invoke();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Stay ignores the flag, so it keeps firing after an onlyOnce enter.
        if (other.gameObject == enterGameObject)
        {
            triggerEventStay.Invoke();
        }
    }
}
