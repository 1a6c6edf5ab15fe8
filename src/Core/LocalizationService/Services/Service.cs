/*
 * Translates strings through an NGettext catalog chosen by language. PostConstruct tries the
 * device language and falls back to English. ChangeLanguage loads a text asset from Resources,
 * builds a Catalog from its bytes, swaps it in and dispatches LanguageChanged. Every lookup method
 * checks for a catalog first and otherwise answers locally, so lookups work before or without any
 * successful load.
 */
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.NGettext;
using UnityEngine;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Core.LocalizationService.Services
{
    /// <summary>
    /// gettext lookups backed by a catalog loaded from Resources/Languages/&lt;SystemLanguage
    /// name&gt;; without a catalog, every lookup returns the source text (singular for n == 1, else plural, as a
    /// catalog lacking the text does; formatted with the arguments given).
    /// </summary>
    internal class Service : ILocalizationService
    {
        /* Required */
        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }

        /* Private */
        private ICatalog _catalog;
        /// <summary>
        /// Starts as Unknown so the first ChangeLanguage call for any real language passes the
        /// same-language check.
        /// </summary>
        private SystemLanguage _currentLanguage = SystemLanguage.Unknown;

        /* Constructor */
        [PostConstruct]
        public void PostConstruct()
        {
            // Fails when the device language has no resource or its catalog can't be built, and
            // also when the device reports Unknown, which equals the starting value. If English
            // then fails too, _catalog stays null and every lookup uses its fallback.
            if (!ChangeLanguage(Application.systemLanguage))
            {
                ChangeLanguage(SystemLanguage.English);
            }
        }

        /* Public */
        public SystemLanguage GetCurrentLanguage()
        {
            return _currentLanguage;
        }

        public bool ChangeLanguage(SystemLanguage language)
        {
            // Re-selecting the current language returns false without reloading or dispatching,
            // the same result as a failed load, so the return value alone doesn't tell the two
            // apart.
            if (language == _currentLanguage)
            {
                return false;
            }

            // The resource name is the enum name, e.g. SystemLanguage.German loads
            // Languages/German.
            TextAsset localization = Resources.Load<TextAsset>("Languages/" + language.ToString());
            if (localization == null)
            {
                Debug.LogWarning("LocalizationService: File not found");
                return false;
            }

            System.IO.MemoryStream stream = null;
            try
            {
                stream = new System.IO.MemoryStream(localization.bytes);
            }
            catch (System.Exception e)
            {
                stream = null;
            }

            if (stream == null)
            {
                Debug.LogWarning("LocalizationService: Cant convert to the stream");
                return false;
            }

            Catalog catalog = null;
            try
            {
                catalog = new Catalog(stream);
            }
            catch (System.Exception e)
            {
                catalog = null;
            }

            if (catalog == null)
            {
                Debug.LogWarning("LocalizationService: Cant create catalog");
                return false;
            }

            // State changes and listeners are told only after every step succeeds, so a failed
            // load keeps the previous language and catalog.
            _currentLanguage = language;
            // The new catalog replaces the old one only here, after both the stream and the
            // Catalog were built without error.
            _catalog = catalog;
            LanguageChanged.Dispatch(language);
            return true;
        }

        public string _(string text)
        {
            if (_catalog == null)
            {
                // Without a catalog the text comes back unchanged.
                return text;
            }

            return _catalog.GetString(text);
        }

        public string _(string text, params object[] args)
        {
            if (_catalog == null)
            {
                // The fallback still runs string.Format, so braces in the text are read as format
                // items.
                return string.Format(text, args);
            }

            return _catalog.GetString(text, args);
        }

        /// <summary>
        /// Without a catalog the singular text is chosen for n == 1 and the plural text otherwise, as a catalog
        /// that lacks the text does.
        /// </summary>
        public string _n(string text, string pluralText, long n)
        {
            if (_catalog == null)
            {
                return n == 1 ? text : pluralText;
            }

            return _catalog.GetPluralString(text, pluralText, n);
        }

        public string _n(string text, string pluralText, long n, params object[] args)
        {
            if (_catalog == null)
            {
                return string.Format(n == 1 ? text : pluralText, args);
            }

            return _catalog.GetPluralString(text, pluralText, n, args);
        }

        public string _p(string context, string text)
        {
            if (_catalog == null)
            {
                // Without a catalog the context is ignored and the plain text is returned.
                return text;
            }

            return _catalog.GetParticularString(context, text);
        }

        public string _p(string context, string text, params object[] args)
        {
            if (_catalog == null)
            {
                return string.Format(text, args);
            }

            return _catalog.GetParticularString(context, text, args);
        }

        public string _pn(string context, string text, string pluralText, long n)
        {
            if (_catalog == null)
            {
                return n == 1 ? text : pluralText;
            }

            return _catalog.GetParticularPluralString(context, text, pluralText, n);
        }

        public string _pn(string context, string text, string pluralText, long n, params object[] args)
        {
            if (_catalog == null)
            {
                // Example without a catalog: _pn(ctx, "{0} file", "{0} files", 3, 3) picks the
                // plural text and returns "3 files".
                return string.Format(n == 1 ? text : pluralText, args);
            }

            return _catalog.GetParticularPluralString(context, text, pluralText, n, args);
        }
    }
}
