/*
 * Builds each scene's objects in code. Table maps a scene name to an action that creates
 * GameObjects through Make, then wires their fields, buttons and listeners. Player.Build runs the
 * matching action each time a scene loads. The menu and gamma scenes connect UI controls to the
 * game's own handler methods. Intro builds one chain of story texts from the end backwards, so
 * each text can refer to the next.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The scene table: for each scene, the game's root objects it holds, which start inactive,
    /// and the names, tags, positions and values its play needs. Every other serialized reference
    /// gets a blank placeholder when the scene loads. Texts are neutral keys: no game text ships.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Keys must match the names the game loads. Both intros share one builder that differs by
        /// text key prefix and next scene.
        /// </summary>
        public static readonly Dictionary<string, Action> Table = new Dictionary<string, Action>
        {
            ["Disclaimer"] = () => Make<Disclaimer>("Disclaimer"),
            ["Gamma Correction"] = GammaCorrection,
            ["Main Menu"] = MainMenu,
            ["EP4 Intro"] = () => Intro("EP4", ""),
            ["Seq 4 Intro"] = () => Intro("Seq4", "Watchtower"),
        };

        // ---- helpers ----
        public static T Make<T>(string name, bool active = true, Transform parent = null) where T : Component
        {
            // Like a placeholder, a scene object has whatever engine part its scripts ask for.
            var g = new GameObject(name) { isPlaceholder = true };
            if (parent != null) g.transform.SetParent(parent, false);
            // Parenting happens before activation, so an object under an inactive parent is
            // inactive in the hierarchy.
            g.SetActive(active);
            // A component the object already has is reused; otherwise one is added.
            return g.GetComponent<T>() ?? g.AddComponent<T>();
        }

        /// <summary>
        /// Reaches non-public fields by name. A name that matches no field makes GetField return
        /// null, and the call then throws a NullReferenceException.
        /// </summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        static Camera MainCamera(string name = "Main Camera")
        {
            var cam = Make<Camera>(name);
            // The MainCamera tag lets Camera.main find this camera.
            cam.gameObject.tag = "MainCamera";
            return cam;
        }

        static RectTransform Panel(string name, float x, float y)
        {
            var r = Make<RectTransform>(name);
            r.anchoredPosition = new Vector2(x, y);
            return r;
        }

        static Button Button(string name, UnityAction onClick, bool active = true)
        {
            var b = Make<Button>(name, active);
            // The cast in rectTransform() expects the button's transform to be a RectTransform.
            b.gameObject.AddComponent<RectTransform>();
            b.onClick.AddListener(onClick);
            return b;
        }

        static TextMeshProUGUI Text(string name, string text, bool active = true, Transform parent = null)
        {
            var t = Make<TextMeshProUGUI>(name, active, parent);
            t.text = text;
            return t;
        }

        // ---- start, menus, intros ----
        static void GammaCorrection()
        {
            var ui = Make<GammaScreenUI>("GammaScreenUI");
            ui.backButton = Button("BackButton", ui.Back).rectTransform();
            ui.doneButton = Button("DoneButton", ui.Done).rectTransform();
            var slider = Make<Slider>("GammaSlider");
            // The slider runs from -1 to 1, and each change reaches the gamma screen's handler.
            slider.minValue = -1;
            slider.maxValue = 1;
            slider.onValueChanged.AddListener(ui.OnGammaValueChange);
            MainCamera();
        }

        /// <summary>
        /// Throws an InvalidCastException if the transform is not a RectTransform.
        /// </summary>
        static RectTransform rectTransform(this Component c) => (RectTransform)c.transform;

        static void MainMenu()
        {
            var cam = MainCamera();
            var menu = Make<UIManagerMainMenu>("UIManagerMainMenu");
            menu.mainCamera = cam.gameObject;
            // Each ...ToPos sibling sits 1000 further out on x than its panel.
            menu.mmButtonsPanel = Panel("MainButtonsPanel", -600, 0);
            menu.mmButtonsPanelToPos = Panel("MainButtonsPanelOut", -1600, 0);
            menu.f2fintroPanel = Panel("IntroPanel", 600, 0);
            menu.f2fintroPanelToPos = Panel("IntroPanelOut", 1600, 0);
            menu.episodesPanel = Panel("EpisodesPanel", -600, 1200);
            menu.episodeInfoPanel = Panel("EpisodeInfoPanel", 600, 1200);
            menu.creditsPanel = Panel("CreditsPanel", -600, -1200);
            menu.savedPanel = Panel("SavedPanel", -1600, 1200);
            menu.optionsPanel = Panel("OptionsPanel", -1600, -1200);
            menu.volume = Make<PostProcessVolume>("PostProcessVolume");
            menu.volume.profile.GetSetting<ColorGrading>().gamma.value = new Vector4(1, 0.95f, 0.9f, 0);
            menu.loadingText = Text("LoadingText", "Loading").gameObject;

            // These load buttons start inactive, so Player.Find cannot reach them until something
            // activates them.
            menu.billyLoadSaved = Button("BillyButton", menu.LoadBilly, false).gameObject;
            menu.firstNightLoadSaved = Button("FirstNightButton", menu.LoadFirstNight, false).gameObject;
            menu.smokeWoodsNightLoadSaved = Button("SmokeWoodsButton", menu.LoadSmokeWoods, false).gameObject;
            menu.seq4LoadSaved = Button("Seq4Button", menu.LoadSeq4, false).gameObject;
            menu.somethingStrangeLoadSaved = Button("SomethingStrangeButton", menu.LoadSomethingStrange, false).gameObject;
            menu.lostHikerLoadSaved = Button("LostHikerButton", menu.LoadLostHiker, false).gameObject;
            menu.abandonedLoadSaved = Button("AbandonedButton", menu.LoadAbandoned, false).gameObject;

            Make<TestingMainMenu>("TestingMainMenu");

            var lang = Make<LocalizationManager>("LocalizationManager");
            lang.langDropdown = Make<TMP_Dropdown>("LanguageDropdown");
            // The selected index is ignored; the manager's own change handler is called.
            lang.langDropdown.onValueChanged.AddListener(_ => lang.OnLanguageValueChange());
            // A plain parent object whose activity decides whether the credits text beneath it is
            // active.
            lang.creditsTxt = new GameObject("TranslationCredits");
            lang.creditsText = Text("TranslationCreditsText", "", true, lang.creditsTxt.transform);
            // Neutral labels, one per language the manager holds.
            lang.french = "Translation credits (French)";
            lang.german = "Translation credits (German)";
            lang.portugueseBR = "Translation credits (Portuguese, Brazil)";
            lang.portuguese = "Translation credits (Portuguese)";
            lang.spanish = "Translation credits (Spanish)";
            lang.russian = "Translation credits (Russian)";
        }

        /// <summary>A title typed out, then story texts chained one after another, then nextScene.</summary>
        static void Intro(string key, string nextScene)
        {
            MainCamera();
            var intro = Make<IntroManager>("IntroManager");
            intro.nextScene = nextScene;
            // Keys are built from the prefix, for example "EP4_AnyKey" and "Seq4_Title".
            intro.anyKeyText = Text("AnyKeyText", key + "_AnyKey").gameObject;
            var title = Text("Title", key + "_Title");
            // Starts with no visible characters, which the typewriter effect then reveals.
            title.maxVisibleCharacters = 0;
            intro.titleText = title.gameObject.AddComponent<TypewriterEffect>();
            IntroSubChain next = null;
            // Built from 3 down to 1, so each text can point at the next: 1 links to 2, 2 links to
            // 3, and 3 has no next. After the loop, next holds StoryText1.
            for (int i = 3; i >= 1; i--)
            {
                var text = Text("StoryText" + i, key + "_Story" + i);
                // Story texts start hidden and share a tag.
                text.enabled = false;
                text.gameObject.tag = "IntroSubTexts";
                var sub = text.gameObject.AddComponent<IntroSubChain>();
                sub.clearTextsBefore = true;
                if (next != null) Set(sub, "nextText", next.gameObject);
                else UnityEngine.SceneManagement.Placeholders.LeaveEmpty(sub, "nextText");
                next = sub;
            }
            intro.firstSubText = next;
        }
    }
}
