using UnityEngine;

/// <summary>
/// Developer start state of the first scene. Nothing happens unless inTestMode is set; the main
/// menu's FromMenu flag switches it off.
/// </summary>
public class TestingFirstScene : MonoBehaviour
{
    public bool inTestMode;

    public TestingState testingState;

    public enum TestingState
    {
        StartInFPOutsideDiner,
        StartInRV,
    }

    public GameObject playerOutsideDiner;

    void Start()
    {
        if (inTestMode && testingState == TestingState.StartInFPOutsideDiner)
        {
            GameManager.instance.rVController.rvState = RVController.RVState.GotUp;
            GameManager.instance.rVController.playerInsideRV = false;
            GameManager.instance.playerDrive.SetActive(false);
            GameManager.instance.playerFP.SetActive(true);
            GameManager.instance.playerFP.transform.position = playerOutsideDiner.transform.position;
        }
    }
}
