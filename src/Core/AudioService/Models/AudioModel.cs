/*
 * Shared audio state. It holds one sound source that is created on demand under the context view
 * and kept across scene loads. It keeps a master volume stored through the persistence service
 * rather than in a field, and a registry mapping integer ids to clips. Setting the master volume
 * writes it through and announces the stored value on MasterVolumeChanged. Commands read the
 * volume and the source, and callers fill the registry.
 */
using System;
using System.Collections.Generic;
using Assets.Core.AudioService.Models.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Core.AudioService.Models
{
    internal class AudioModel : IAudioModel
    {
        #region Properties

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public MasterVolumeChangedSignal MasterVolumeChanged { get; set; }

        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        
        public AudioSource Source
        {
            get
            {
                // A destroyed Unity object compares equal to null, so a source lost with its
                // object is rebuilt on the next read.
                if (_source == null || _source.gameObject == null)
                {
                    var go = new GameObject("AudioServiceSource");
                    go.transform.SetParent(ContextView.transform, false);
                    Object.DontDestroyOnLoad(go);
                    
                    _source = go.AddComponent<AudioSource>();
                }
                
                return _source;
            }
        }

        public float MasterVolume
        {
            get
            {
                // Defaults to full volume, 1, until a value has been saved.
                return PersistenceService.GetFloat("AudioService.MasterVolume", 1f);
            }
            set
            {
                // Changes smaller than 0.05 are ignored and not announced. For example, with 0.5
                // stored, setting 0.53 does nothing, while 0.6 is saved and dispatched.
                if (Math.Abs(MasterVolume - value) < 0.05f)
                {
                    return;
                }
                
                PersistenceService.SetFloat("AudioService.MasterVolume", value);
                // Dispatches the value read back from persistence rather than the argument.
                MasterVolumeChanged.Dispatch(MasterVolume);
            }
        }

        #endregion

        #region Data

        private AudioSource _source;
        private readonly Dictionary<int, AudioClip> _clips = new Dictionary<int, AudioClip>();

        #endregion
        
        #region Methods

        /// <summary>
        /// Any positive volume becomes 0 and zero becomes 1. A level of 0.5 is therefore not
        /// restored after toggling twice, and the result is 1.
        /// </summary>
        public float ToggleVolume()
        {
            MasterVolume = MasterVolume > 0f ? 0 : 1;
            return MasterVolume;
        }

        /// <summary>
        /// The first clip registered under an id wins. A duplicate id returns false and leaves the
        /// existing clip in place.
        /// </summary>
        public bool RegisterClip(int id, AudioClip clip)
        {
            if (_clips.ContainsKey(id))
            {
                return false;
            }

            _clips.Add(id, clip);

            return true;
        }

        public bool UnregisterClip(int id)
        {
            return _clips.Remove(id);
        }

        /// <summary>
        /// Returns null for an unknown id, which PlayAudioIdCommand treats as nothing to play.
        /// </summary>
        public AudioClip GetClip(int id)
        {
            if (!_clips.ContainsKey(id))
            {
                return null;
            }

            return _clips[id];
        }

        #endregion
    }
}
