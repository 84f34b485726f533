// Stand-in for Unity Localization: nine locales in the order the game's language dropdown lists
// them; a string lookup returns the key, as for an entry that a table lacks (no game text ships).
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Localization
{
    public class Locale : ScriptableObject
    {
        public string LocaleName { get; set; }
        public LocaleIdentifier Identifier { get; set; }
        public override string ToString() => LocaleName;
    }
    public struct LocaleIdentifier
    {
        public string Code { get; set; }
        public override string ToString() => Code;
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public class LocalizedStringDatabase
    {
        public string GetLocalizedString(string table, string key) => key;
    }

    public static class LocalizationSettings
    {
        static Locale selected;
        public static LocalesProvider AvailableLocales { get; } = Create();
        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();
        /// <summary>Localization is ready at once here.</summary>
        public static AsyncOperation InitializationOperation => null;
        public static Locale SelectedLocale
        {
            get => selected ??= AvailableLocales.Locales[0];
            set { selected = value; Engine.Print($"[locale] {value.Identifier.Code}"); }
        }

        static LocalesProvider Create()
        {
            var p = new LocalesProvider();
            foreach (var (name, code) in new[] { ("English", "en"), ("French", "fr"), ("German", "de"), ("Portuguese (Brazil)", "pt-BR"), ("Portuguese", "pt"),
                ("Spanish", "es"), ("Chinese (Simplified)", "zh-Hans"), ("Japanese", "ja"), ("Russian", "ru") })
                p.Locales.Add(new Locale { name = name, LocaleName = name, Identifier = new LocaleIdentifier { Code = code } });
            return p;
        }
    }
}
