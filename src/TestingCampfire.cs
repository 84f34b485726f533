using UnityEngine;

/// <summary>
/// Developer switches of this scene. Nothing is skipped unless inTestMode is set.
/// </summary>
public class TestingCampfire : MonoBehaviour
{
    public static TestingCampfire instance;

    public bool inTestMode;
    public bool skipStartText;

    // Assigned in Awake so the intro fade can read it from GameManager's Start.
    void Awake()
    {
        instance = this;
    }
}
