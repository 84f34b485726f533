using System.Collections;
using UnityEngine;

/// <summary>
/// The spot the player pees at. When the pee is done it sets isPeeDone and the flag its scene
/// reads: the diner's playerPeed, or the watchtower's peed. On the second night a pee from the
/// tower brings the stranger below.
/// </summary>
public class PeeTrigger : MonoBehaviour
{
    public bool isPeeing;
    public bool isPeeDone;

    public AudioSource peeAS;
    public float peeTime = 5f;

    public void StartPee()
    {
        StartCoroutine(Pee(false));
    }

    public void StartPeeTower()
    {
        StartCoroutine(Pee(true));
    }

    IEnumerator Pee(bool tower)
    {
        isPeeing = true;
        GameManager.instance.uIManager.controlsText.text = "";
        peeAS.Play();

        // On the second night the stranger below comes out and walks up under the balcony while
        // the player pees from it.
        if (tower && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq2)
        {
            BadGuyWatchtower stranger = GameManager.instance.watchTowerManager.badGuy;
            stranger.gameObject.SetActive(true);
            yield return null;
            stranger.StartWalking();
        }

        yield return new WaitForSeconds(peeTime);

        peeAS.Stop();
        isPeeing = false;
        isPeeDone = true;

        if (tower)
        {
            GameManager.instance.watchTowerManager.peed = true;
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");
        }
        else if (GameManager.instance.dinerManager.peeTrigger == this)
        {
            GameManager.instance.dinerManager.playerPeed = true;
            GameManager.instance.dinerManager.canPlayerPee = false;
        }
    }
}
