using UnityEngine;

namespace Assets.Core.AudioService.Models.Interfaces
{
    /// <summary>
    /// The shared audio state the play commands use: the source they play on, the master volume
    /// and the registered clips.
    /// </summary>
    public interface IAudioModel
    {
        AudioSource Source { get; }

        float MasterVolume { get; set; }

        AudioClip GetClip(int id);
    }
}
