using UnityEngine;

/// <summary>
/// Developer switches of this scene. Nothing is skipped unless inTestMode is set.
/// </summary>
public class TestingStartTrail : MonoBehaviour
{
    public static TestingStartTrail instance;

    public bool inTestMode;
    public bool skipStartText;

    // Assigned in Awake so the intro fade can read it from GameManager's Start.
    void Awake()
    {
        instance = this;
    }
}
