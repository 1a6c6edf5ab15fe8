/*
 * Declares a manager for Unity MonoBehaviour views that live under a root Canvas. Views are
 * addressed by generic type, by Type or by instance. They can be created from an optional folder,
 * fetched, destroyed one at a time or all at once with exceptions, enabled, disabled, pinned on
 * top, locked, unlocked, registered, or removed from the tracking list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Core.ViewManagerService.Services.Interfaces
{
  public interface IViewManagerService
  {
    string BasePath { get; set; }

    Canvas GetRoot();

    void SetRoot(Canvas canvas);

    /// <summary>
    /// Each generic method has a Type-based twin, so callers that only know the type at run time
    /// can use the Type form.
    /// </summary>
    T Create<T>(string folder = null)
      where T : MonoBehaviour;

    MonoBehaviour Create(Type type, string folder = null);

    /// <summary>
    /// createIfNotExists is optional and defaults to true, so Get creates a missing view; GetOnly
    /// never creates. folder is optional and defaults to null.
    /// </summary>
    T Get<T>(bool createIfNotExists = true, string folder = null)
      where T : MonoBehaviour;

    MonoBehaviour Get(Type type, bool createIfNotExists = true, string folder = null);

    T GetOnly<T>()
      where T : MonoBehaviour;

    MonoBehaviour GetOnly(Type type);

    /// <summary>
    /// Destroy, Enable and Disable report their outcome as a bool that callers can check.
    /// </summary>
    bool Destroy<T>()
      where T : MonoBehaviour;

    bool Destroy(Type type);

    bool Destroy(MonoBehaviour view);

    /// <summary>
    /// The single exception defaults to null, and the list overloads let several types or instances
    /// be kept.
    /// </summary>
    void DestroyAll(Type exception = null);

    void DestroyAll(List<Type> exceptionList);

    void DestroyAll(MonoBehaviour exception);

    void DestroyAll(List<MonoBehaviour> exceptionList);

    void SetAlwaysOnTop<T>(bool status = true)
      where T : MonoBehaviour;

    void SetAlwaysOnTop(Type type, bool status = true);

    void Lock<T>()
      where T : MonoBehaviour;

    void Lock(Type type);

    void Unlock<T>()
      where T : MonoBehaviour;

    void Unlock(Type type);

    bool Enable<T>()
      where T : MonoBehaviour;

    bool Enable(Type type);

    bool Enable(MonoBehaviour view);

    bool Disable<T>()
      where T : MonoBehaviour;

    bool Disable(Type type);

    bool Disable(MonoBehaviour view);

    void RemoveFromList<T>()
      where T : MonoBehaviour;

    void RemoveFromList(Type type);

    void RemoveFromList(MonoBehaviour view);

    void Register(MonoBehaviour view);
  }
}
