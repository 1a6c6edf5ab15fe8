/*
 * Declares a drag input source that can be switched on and off through Active and has a drag
 * threshold. It raises Transform signals when a drag starts and ends, and can be registered for
 * any object, for a tag, or for a component type.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Game.Scripts.DragInputService.Services.Interfaces
{
  public interface IDragInputService
  {
    bool Active { get; set; }

    float DragTreshold { get; set; }

    Signal<Transform> OnDragStart { get; }

    Signal<Transform> OnDragEnd { get; }

    void RegisterAny(bool status = true);

    void Register(string tag);

    void UnRegister(string tag);

    void Register<T>()
      where T : Component;

    void UnRegister<T>()
      where T : Component;

    void Destroy();
  }
}
