using Steamworks;
using UnityEngine;
using Yarn.Unity;

/// <summary>
/// Unlocks achievements. It sits on the object tagged "SteamManager", which lives across scenes.
/// </summary>
public class steamAch : MonoBehaviour
{
    public void UnlockAchievement(string id)
    {
        SteamUserStats.SetAchievement(id);
        SteamUserStats.StoreStats();
    }

    [YarnCommand("Talkative")]
    public void Talkative()
    {
        UnlockAchievement("TALKATIVE");
    }

    [YarnCommand("Generous")]
    public void Generous()
    {
        UnlockAchievement("GENEROUS");
    }
}
