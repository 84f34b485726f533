/*
 * Handles a thrown match. FlameEnd moves the flame along a line over 6 seconds. It then stops the
 * flame particles, shows smoke for 5 seconds, waits for the smoke to die out, and deactivates the
 * match. A collision with the watchtower's wood either lights the stove or, if there is no gas on
 * the wood, shows a subtitle.
 */
using System.Collections;
using UnityEngine;

public class MatchStick : MonoBehaviour
{
    public GameObject flameFx;
    public ParticleSystem[] flamePS;
    public AudioSource flameAS;
    public Vector3 startPosition;
    public Vector3 endPosition;

    public GameObject smokeParent;
    public ParticleSystem[] smokePS;

    public IEnumerator FlameEnd()
    {
        float timer = 6f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            // The blend factor is 1 - timer/6. After 3 seconds, timer = 3, so the factor is 0.5
            // and the flame is halfway from `startPosition` to `endPosition`.
            flameFx.transform.localPosition = Vector3.Lerp(startPosition, endPosition, 1f - (timer/6f));
            yield return null;
        }
        StopFlamesPS();

        smokeParent.SetActive(true);
        
        yield return new WaitForSeconds(5f);
        StopSmokePS();
        // Only the first smoke system is checked before the match is deactivated.
        while (smokePS[0].IsAlive() == true)
        {
            yield return null;
        }

        gameObject.SetActive(false);
    }

    public void StopFlamesPS()
    {
        foreach (var pS in flamePS)
        {
            pS.Stop();
        }
    }

    public void StopSmokePS()
    {
        foreach (var item in smokePS)
        {
            item.Stop();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The stove lights only when the match hits the tracked wood object, gas is on it and the
        // fire is not yet lit. An already lit fire triggers neither branch.
        if (collision.gameObject == GameManager.instance.watchTowerManager.wood && GameManager.instance.watchTowerManager.gasOnWood == true && GameManager.instance.watchTowerManager.fireLit == false)
        {
            GameManager.instance.watchTowerManager.LightFireInStove();
        }
        else if (collision.gameObject == GameManager.instance.watchTowerManager.wood && GameManager.instance.watchTowerManager.gasOnWood == false && GameManager.instance.watchTowerManager.fireLit == false)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NeedGas"));
        }
    }
}
