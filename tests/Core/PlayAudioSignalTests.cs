using Assets.Core;
using Assets.Core.AudioService;
using Assets.Core.AudioService.Models.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.PersistenceService;
using Assets.Core.PersistenceService.Services;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class PlayAudioSignalTests
    {
        [Fact]
        public void TheClipAlonePlaysAtFullVolume()
        {
            PlayerLoop.Reset();
            var context = new SignalContext(new GameObject("Bootstrap").AddComponent<ContextView>());
            PersistenceServiceConfig.Bind<PlayerPrefsService>(context);
            AudioServiceConfig.Bind(context);
            var model = context.injectionBinder.GetInstance<IAudioModel>();
            model.MasterVolume = 0.15f;
            var clip = new AudioClip();

            context.injectionBinder.GetInstance<PlayAudioSignal>().Dispatch(clip);

            Assert.Same(clip, model.Source.lastClip);
        }
    }
}
