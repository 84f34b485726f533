using UnityEngine;

public class TestingMainMenu : MonoBehaviour
{
    public static TestingMainMenu instance;

    /// <summary>
    /// Developer switch: when on, the main menu shows every chapter's saved button whatever the
    /// saved progress. Off unless set in the scene.
    /// </summary>
    public bool inTestMode;

    // Assigned in Awake so that UIManagerMainMenu can read it from its Start.
    void Awake()
    {
        instance = this;
    }
}
