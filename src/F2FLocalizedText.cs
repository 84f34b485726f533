/*
 * Looks up a string by table and key in the Unity Localization string database for the selected
 * locale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using TMPro;

public static class F2FLocalizedText
{
    public static string GetLocalizedText(string table, string key)
    {
        return LocalizationSettings.StringDatabase.GetLocalizedString(table, key);
    }
}
