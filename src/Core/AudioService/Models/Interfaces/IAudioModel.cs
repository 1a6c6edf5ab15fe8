using UnityEngine;

namespace Assets.Core.AudioService.Models.Interfaces
{
    public interface IAudioModel
    {
        AudioSource Source { get; }
        float MasterVolume { get; set; }
        float ToggleVolume();
        bool RegisterClip(int id, AudioClip clip);
        bool UnregisterClip(int id);
        AudioClip GetClip(int id);
    }
}
