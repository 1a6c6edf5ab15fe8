using UnityEngine;
using Signal_SystemLanguage = Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal<UnityEngine.SystemLanguage>;

namespace Assets.Core.LocalizationService.Signals
{
    /// <summary>
    /// Carries the language that was switched to.
    /// </summary>
    internal class LanguageChangedSignal : Signal_SystemLanguage
    {
    }
}
