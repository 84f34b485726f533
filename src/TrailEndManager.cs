using UnityEngine;

/// <summary>
/// Runs the trail's end: the cultist haunts the player until the chase starts, the RV's door shuts
/// him out, and driving off leads to the outro and the credits. Caught on the way, the player dies.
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
        if ((cultistChasing || cultistHaunting) && rv.isDoorClosedForTrailEnd)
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
            GameManager.instance.isDead = true;
            GameManager.instance.Death();
        }
        else if (Vector3.Distance(rv.transform.position, rvStart) > driveAwayDistance)
        {
            ending = true;
            StartCoroutine(GameManager.instance.uIManager.FadeOutWithOutro());
        }
    }
}
