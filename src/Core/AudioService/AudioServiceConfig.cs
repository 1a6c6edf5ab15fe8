/*
 * Registers the audio signals and the audio model with the context's injection binder as
 * cross-context singletons, and maps each play signal to its command so a dispatch runs that
 * command. Unbind undoes this and handles the model's sound source first. It resolves the model
 * while IAudioModel is still bound, then destroys the source's GameObject, and only after that
 * removes the bindings.
 */
using Assets.Core.AudioService.Commands;
using Assets.Core.AudioService.Models;
using Assets.Core.AudioService.Models.Interfaces;
using Assets.Core.AudioService.Signals;
using UnityEngine;

namespace Assets.Core.AudioService
{
    internal class AudioServiceConfig
    {
        #region Methods

        /// <summary>
        /// Cross-context singletons let every context that shares this injector receive the same
        /// signal and model instances.
        /// </summary>
        public static void Bind(SignalContext context)
        {
            context.injectionBinder.Bind<MasterVolumeChangedSignal>()
                .ToSingleton()
                .CrossContext();
                
            context.injectionBinder.Bind<PlayAudioSignal>()
                .ToSingleton()
                .CrossContext();

            context.injectionBinder.Bind<PlayAudioIdSignal>()
                .ToSingleton()
                .CrossContext();

            context.injectionBinder.Bind<IAudioModel>()
                .To<AudioModel>()
                .ToSingleton()
                .CrossContext();

            context.commandBinder.Bind<PlayAudioSignal>().To<PlayAudioCommand>();
            context.commandBinder.Bind<PlayAudioIdSignal>().To<PlayAudioIdCommand>();
        }

        public static void Unbind(SignalContext context)
        {
            // Reading Source creates the source object if none exists yet, so the check below
            // passes whenever the getter could build one.
            var audio = context.injectionBinder.GetInstance<IAudioModel>().Source;
            if (audio != null)
            {
                GameObject.Destroy(audio.gameObject);
            }
            
            context.injectionBinder.Unbind<MasterVolumeChangedSignal>();

            context.injectionBinder.Unbind<PlayAudioSignal>();

            context.injectionBinder.Unbind<PlayAudioIdSignal>();

            context.injectionBinder.Unbind<IAudioModel>();

            context.commandBinder.Unbind<PlayAudioSignal>();
            context.commandBinder.Unbind<PlayAudioIdSignal>();
        }

        #endregion
    }
}
