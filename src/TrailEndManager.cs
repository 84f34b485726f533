using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the trail's end: the cultist haunts the player until the chase starts, the RV's door shut
/// with the player inside shuts him out, and driving off leads to the outro and the credits.
/// Caught on the way, the player dies in the cultist's jumpscare.
/// </summary>
public class TrailEndManager : MonoBehaviour
{
    public bool cultistChasing;
    public bool cultistHaunting;

    public CultistTrailEnd cultist;
    public float catchDistance = 1f;
    public float driveAwayDistance = 30f;

    Vector3 rvStart;
    bool ending;

    void Start()
    {
        rvStart = GameManager.instance.rVController.transform.position;
        // The player starts out on the trail, not in the RV.
        GameManager.instance.rVController.playerInsideRV = false;
        cultistHaunting = true;
    }

    /// <summary>
    /// Fired by the trigger where the cultist breaks into a run.
    /// </summary>
    public void StartChase()
    {
        cultistHaunting = false;
        cultistChasing = true;
    }

    void Update()
    {
        if (ending)
        {
            return;
        }

        RVController rv = GameManager.instance.rVController;
        if ((cultistChasing || cultistHaunting) && rv.isDoorClosedForTrailEnd && rv.playerInsideRV)
        {
            cultistChasing = false;
            cultistHaunting = false;
            cultist.StopWalking();
        }

        if ((cultistChasing || cultistHaunting) && Vector3.Distance(cultist.transform.position, GameManager.instance.playerFP.transform.position) < catchDistance)
        {
            ending = true;
            cultistChasing = false;
            cultistHaunting = false;
            StartCoroutine(Caught());
        }
        else if (Vector3.Distance(rv.transform.position, rvStart) > driveAwayDistance)
        {
            ending = true;
            StartCoroutine(GameManager.instance.uIManager.FadeOutWithOutro());
        }
    }

    /// <summary>
    /// The player is held while the cultist takes his jumpscare pose and lunges with the knife, then
    /// dies, as in the tower's deaths.
    /// </summary>
    IEnumerator Caught()
    {
        GameManager.instance.isDead = true;
        GameManager.instance.firstPersonController.enabled = false;
        cultist.StopWalking();
        cultist.JumpScarePose();
        cultist.realizeAS.Play();
        yield return new WaitForSeconds(0.1f);
        cultist.JumpscareMove();
        cultist.knifeStabAS.Play();
        yield return new WaitForSeconds(5f);
        GameManager.instance.Death();
    }
}
