/*
 * Signal carrying the newly selected SystemLanguage after a successful language change.
 */
using UnityEngine;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.LocalizationService.Signals
{
    internal class LanguageChangedSignal : Signal<SystemLanguage>
    {
    }
}
