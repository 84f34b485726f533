/*
 * Switches the game's locale from a dropdown and shows credits text for some languages. The
 * dropdown's change event is expected to call OnLanguageValueChange. This starts a coroutine that
 * waits for Unity Localization to finish starting up. It then selects the locale at the same index
 * as the dropdown value and shows, hides or fills the credits text to match.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour
{
    public TMP_Dropdown langDropdown;
    public GameObject creditsTxt;
    public TMP_Text creditsText;

    [Header("CREDITS")]
    [TextArea(3,10)] public string german;
    [TextArea(3, 10)] public string portuguese;
    [TextArea(3, 10)] public string spanish;
    [TextArea(3, 10)] public string french;
    [TextArea(3, 10)] public string portugueseBR;
    [TextArea(3, 10)] public string chinese;
    [TextArea(3, 10)] public string japanese;
    [TextArea(3, 10)] public string russian;
    void Start()
    {
        creditsTxt.SetActive(false);
    }

    void Update()
    {
        
    }

    public void OnLanguageValueChange()
    {
        // The dropdown's index is passed on unchanged and used directly as an index into the
        // available locales.
        StartCoroutine(setLanguage(langDropdown.value));
    }

    IEnumerator setLanguage(int i)
    {   
        // Selecting a locale before initialization finishes could act on an incomplete locale
        // list, so this waits first.
        yield return LocalizationSettings.InitializationOperation;
        // The dropdown order must match the order of AvailableLocales. Indexes 0, 6 and 7 hide the
        // credits. Values above 8 change nothing.
        if (i == 0)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[0];
            creditsTxt.SetActive(false);
        }
        else if (i == 1)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[1];
            creditsTxt.SetActive(true);
            creditsText.text = french;
        }
        else if (i == 2)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[2];
            creditsTxt.SetActive(true);
            creditsText.text = german;
        }
        else if (i == 3)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[3];
            creditsTxt.SetActive(true);
            creditsText.text = portugueseBR;
        }
        else if (i == 4)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[4];
            creditsTxt.SetActive(true);
            creditsText.text = portuguese;
        }
        else if (i == 5)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[5];
            creditsTxt.SetActive(true);
            creditsText.text = spanish;
        }
        else if (i == 6)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[6];
            creditsTxt.SetActive(false);
        }
        else if (i == 7)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[7];
            creditsTxt.SetActive(false);
        }
        else if (i == 8)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[8];
            creditsTxt.SetActive(true);
            creditsText.text = russian;
        }
        
    }
}
