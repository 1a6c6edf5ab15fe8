/*
 * Registers the localization service and its language-changed signal as cross-context singletons,
 * and Unbind removes both bindings. Service here is the localization Service class brought in
 * through the Services namespace import.
 */
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Services;
using Assets.Core.LocalizationService.Signals;

namespace Assets.Core.LocalizationService
{
    internal class LocalizationConfig
    {
        public static void Bind(SignalContext context)
        {
            context
                .injectionBinder.Bind<LanguageChangedSignal>().ToSingleton().CrossContext();

            context
                .injectionBinder.Bind<ILocalizationService>().To<Service>()
                .ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<LanguageChangedSignal>();
            context.injectionBinder.Unbind<ILocalizationService>();
        }
    }
}
