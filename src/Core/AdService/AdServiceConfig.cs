/*
 * Registers the ad signals and the IAdService implementation given by the type argument as
 * cross-context singletons, removes them again, and declares the signal types. The generic signals
 * carry the ad type and, for ready and completed, a success flag. The per-format signals carry
 * only that flag or nothing.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.AdService
{
    internal class AdServiceConfig
    {
        public static void Bind<T>(SignalContext context) where T : IAdService
        {
            context.injectionBinder.Bind<AdReadySignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<AdShowingSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<AdCompletedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<BannerAdReadySignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<BannerAdShowingSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<BannerAdClosedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<InterstitialAdReadySignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<InterstitialAdShowingSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<InterstitialAdCompletedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<RewardedAdReadySignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<RewardedAdShowingSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<RewardedAdCompletedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<IAdService>().To<T>().ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<AdReadySignal>();
            context.injectionBinder.Unbind<AdShowingSignal>();
            context.injectionBinder.Unbind<AdCompletedSignal>();
            context.injectionBinder.Unbind<BannerAdReadySignal>();
            context.injectionBinder.Unbind<BannerAdShowingSignal>();
            context.injectionBinder.Unbind<BannerAdClosedSignal>();
            context.injectionBinder.Unbind<InterstitialAdReadySignal>();
            context.injectionBinder.Unbind<InterstitialAdShowingSignal>();
            context.injectionBinder.Unbind<InterstitialAdCompletedSignal>();
            context.injectionBinder.Unbind<RewardedAdReadySignal>();
            context.injectionBinder.Unbind<RewardedAdShowingSignal>();
            context.injectionBinder.Unbind<RewardedAdCompletedSignal>();
            // Any exception from unbinding the service is swallowed, so Unbind finishes even if
            // that step fails. The signal unbinds above have no such guard.
            try
            {
                context.injectionBinder.Unbind<IAdService>();
            }
            catch (System.Exception)
            {
                //ignore
            }
        }
    }

    /// <summary>
    /// In AdMostAdService the bool is true when an ad became ready and false when a load failed.
    /// </summary>
    public class AdReadySignal : Signal<AdType, bool>{}
    public class AdShowingSignal : Signal<AdType>{}
    /// <summary>
    /// The bool is true for a banner hide, for an interstitial dismissed with a non-empty network
    /// name, and for a completed rewarded video. A dismissed rewarded video sends false.
    /// </summary>
    public class AdCompletedSignal : Signal<AdType, bool>{}

    public class BannerAdReadySignal : Signal<bool>{}
    /// <summary>
    /// Banners have no completed signal of their own, and a hide dispatches BannerAdClosedSignal
    /// instead.
    /// </summary>
    public class BannerAdShowingSignal : Signal{}
    public class BannerAdClosedSignal : Signal{}

    public class InterstitialAdReadySignal : Signal<bool>{}
    public class InterstitialAdShowingSignal : Signal{}
    public class InterstitialAdCompletedSignal : Signal{}

    public class RewardedAdReadySignal : Signal<bool>{}
    public class RewardedAdShowingSignal : Signal{}
    /// <summary>
    /// True when the video completed, false when it was dismissed.
    /// </summary>
    public class RewardedAdCompletedSignal : Signal<bool> {}
}
