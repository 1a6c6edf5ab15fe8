using UnityEngine;

namespace Assets.Core.LocalizationService.Services.Interfaces
{
    /// <summary>
    /// gettext lookups: _ translates, _n picks the plural form for n, _p and _pn take a context.
    /// </summary>
    public interface ILocalizationService
    {
        SystemLanguage GetCurrentLanguage();
        bool ChangeLanguage(SystemLanguage language);
        string _(string text);
        string _(string text, params object[] args);
        string _n(string text, string pluralText, long n);
        string _n(string text, string pluralText, long n, params object[] args);
        string _p(string context, string text);
        string _p(string context, string text, params object[] args);
        string _pn(string context, string text, string pluralText, long n);
        string _pn(string context, string text, string pluralText, long n, params object[] args);
    }
}
