/*
 * Builds a SignalContext on a new Bootstrap object, binds PlayerPrefs-backed persistence and then
 * the audio bindings, and dispatches the audio signals. Whether a clip played is read from
 * lastClip on the AudioModel's shared source: null means nothing was played. The constructor
 * resets the player loop first, so facts share no scene or stored values.
 */
using Assets.Core;
using Assets.Core.AudioService;
using Assets.Core.AudioService.Models;
using Assets.Core.AudioService.Models.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.PersistenceService;
using Assets.Core.PersistenceService.Services;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class AudioServiceTests
    {
        private readonly SignalContext _context;

        public AudioServiceTests()
        {
            PlayerLoop.Reset();
            _context = new SignalContext(new GameObject("Bootstrap").AddComponent<ContextView>());
            PersistenceServiceConfig.Bind<PlayerPrefsService>(_context);
            AudioServiceConfig.Bind(_context);
        }

        /// <summary>
        /// The getter casts to the concrete AudioModel to reach Source and RegisterClip. It asks
        /// the binder on every read, so the facts depend on IAudioModel resolving to the same
        /// instance each time.
        /// </summary>
        private AudioModel Model
        {
            get { return (AudioModel)_context.injectionBinder.GetInstance<IAudioModel>(); }
        }

        [Fact]
        public void PlayAudioSignalPlaysTheClipOnTheSharedSource()
        {
            var clip = new AudioClip();

            _context.injectionBinder.GetInstance<PlayAudioSignal>().Dispatch(clip, 1f);

            Assert.Same(clip, Model.Source.lastClip);
            // The shared source is expected to sit under the context's Bootstrap object.
            Assert.Equal("Bootstrap", Model.Source.transform.parent.name);
        }

        [Fact]
        public void TheClipAlonePlaysAtFullVolume()
        {
            // A low master volume is set first. Dispatching the clip with no volume must still
            // play it, so the omitted volume is taken as full.
            Model.MasterVolume = 0.15f;
            var clip = new AudioClip();

            _context.injectionBinder.GetInstance<PlayAudioSignal>().Dispatch(clip);

            Assert.Same(clip, Model.Source.lastClip);
        }

        [Fact]
        public void SoundsQuieterThanATenthAfterTheMasterVolumeAreSkipped()
        {
            var clip = new AudioClip();
            // The master volume is stored under the persistence key the model is expected to read.
            // Worked through: 0.15 × 0.5 = 0.075 is below a tenth and is skipped, while 0.25 × 0.5
            // = 0.125 plays.
            _context.injectionBinder.GetInstance<IPersistenceService>().SetFloat("AudioService.MasterVolume", 0.5f);

            _context.injectionBinder.GetInstance<PlayAudioSignal>().Dispatch(clip, 0.15f);
            Assert.Null(Model.Source.lastClip);

            _context.injectionBinder.GetInstance<PlayAudioSignal>().Dispatch(clip, 0.25f);
            Assert.Same(clip, Model.Source.lastClip);
        }

        [Fact]
        public void PlayAudioIdSignalPlaysTheRegisteredClip()
        {
            var clip = new AudioClip();
            Model.RegisterClip(7, clip);

            // Id 8 has no registered clip, so nothing plays. Id 7 plays the clip registered just
            // above.
            _context.injectionBinder.GetInstance<PlayAudioIdSignal>().Dispatch(8, 1f);
            Assert.Null(Model.Source.lastClip);

            _context.injectionBinder.GetInstance<PlayAudioIdSignal>().Dispatch(7, 1f);
            Assert.Same(clip, Model.Source.lastClip);
        }
    }
}
