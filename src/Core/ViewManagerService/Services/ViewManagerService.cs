/*
 * Keeps a list of live view instances under one root canvas and manages them by type: it creates
 * them from prefabs, finds them, enables, disables and destroys them. Each lookup by type first
 * prunes list entries whose objects Unity has already destroyed, so the list stays valid when
 * views are closed elsewhere. Draw order follows sibling index, and the always-on-top types are
 * pushed behind each new view. Register adds views made elsewhere, and RemoveFromList drops a view
 * from the list without destroying it.
 */
using System;
using System.Collections.Generic;
using Assets.Core.ViewManagerService.Services.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Core.ViewManagerService.Services
{
    /// <summary>
    /// Views are prefabs at Resources/BasePath + folder + type name, instantiated under the root
    /// canvas. Look-ups by type find the view created last; a locked type is never destroyed.
    /// </summary>
    public class ViewManagerService : IViewManagerService
    {
        public string BasePath { get; set; }

        private Canvas _root;
        private readonly List<MonoBehaviour> _views = new List<MonoBehaviour>();
        private readonly List<Type> _alwaysOnTop = new List<Type>();
        private readonly HashSet<Type> _locked = new HashSet<Type>();

        public Canvas GetRoot()
        {
            return _root;
        }

        public void SetRoot(Canvas canvas)
        {
            _root = canvas;
        }

        public T Create<T>(string folder = null) where T : MonoBehaviour
        {
            return (T) Create(typeof(T), folder);
        }

        public MonoBehaviour Create(Type type, string folder = null)
        {
            // The folder is joined with no separator, so it needs a trailing slash. With BasePath
            // "Views/", folder "Popups/" and type ShopView, the path is Views/Popups/ShopView. A
            // null folder or BasePath adds nothing.
            var path = BasePath + folder + type.Name;
            var prefab = Resources.Load<GameObject>(path);
            // A missing prefab logs an error and returns null, and Get passes that null on to its
            // caller.
            if (prefab == null)
            {
                Debug.LogError("ViewManagerService: no view prefab at " + path);
                return null;
            }

            var go = Object.Instantiate(prefab);
            // Without a root the instance stays at the top of the scene. Passing false keeps the
            // prefab's local layout, not its world position.
            if (_root != null) go.transform.SetParent(_root.transform, false);

            // The prefab must carry a component of exactly the requested type, because this
            // component is what is listed and returned.
            var view = (MonoBehaviour) go.GetComponent(type);
            _views.Add(view);
            // A new view moves to the front, but views of always-on-top types stay ahead of it.
            BringToFront(view);
            return view;
        }

        public T Get<T>(bool createIfNotExists = true, string folder = null) where T : MonoBehaviour
        {
            return (T) Get(typeof(T), createIfNotExists, folder);
        }

        public MonoBehaviour Get(Type type, bool createIfNotExists = true, string folder = null)
        {
            var view = GetOnly(type);
            // A view is created only when no live instance exists. With createIfNotExists false, a
            // missing view returns null.
            if (view == null && createIfNotExists) view = Create(type, folder);
            return view;
        }

        public T GetOnly<T>() where T : MonoBehaviour
        {
            return (T) GetOnly(typeof(T));
        }

        public MonoBehaviour GetOnly(Type type)
        {
            // Unity's == treats destroyed objects as null, so views destroyed elsewhere are
            // dropped here before the search.
            _views.RemoveAll(v => v == null);
            // The type must match exactly, so a subclass instance does not count. When there are
            // several instances, the one listed last wins.
            return _views.FindLast(v => v.GetType() == type);
        }

        public bool Destroy<T>() where T : MonoBehaviour
        {
            return Destroy(typeof(T));
        }

        public bool Destroy(Type type)
        {
            return Destroy(GetOnly(type));
        }

        public bool Destroy(MonoBehaviour view)
        {
            // Returns false for null, for a locked type, or for a view not in this list, so
            // objects the service never listed are left alone.
            if (view == null || _locked.Contains(view.GetType()) || !_views.Remove(view)) return false;

            // Unity destroys the object at the end of the frame, but the view has already left the
            // list.
            Object.Destroy(view.gameObject);
            return true;
        }

        public void DestroyAll(Type exception = null)
        {
            // With a null exception no view's type matches, so every unlocked view is destroyed.
            DestroyAll(v => v.GetType() == exception);
        }

        public void DestroyAll(List<Type> exceptionList)
        {
            DestroyAll(v => exceptionList.Contains(v.GetType()));
        }

        public void DestroyAll(MonoBehaviour exception)
        {
            DestroyAll(v => v == exception);
        }

        public void DestroyAll(List<MonoBehaviour> exceptionList)
        {
            DestroyAll(v => exceptionList.Contains(v));
        }

        private void DestroyAll(Predicate<MonoBehaviour> isException)
        {
            _views.RemoveAll(v => v == null);
            // Loops over a copy because Destroy removes items from the list. Views of locked types
            // survive because Destroy refuses them.
            foreach (var view in _views.ToArray())
            {
                if (!isException(view)) Destroy(view);
            }
        }

        public void SetAlwaysOnTop<T>(bool status = true) where T : MonoBehaviour
        {
            SetAlwaysOnTop(typeof(T), status);
        }

        public void SetAlwaysOnTop(Type type, bool status = true)
        {
            // Removing first keeps one entry per type and moves a re-added type to the end of the
            // order.
            _alwaysOnTop.Remove(type);
            if (!status) return;

            _alwaysOnTop.Add(type);
            var view = GetOnly(type);
            // Only the last-listed instance of the type moves now. Other instances are reordered
            // at the next BringToFront.
            if (view != null) BringToFront(view);
        }

        public void Lock<T>() where T : MonoBehaviour
        {
            Lock(typeof(T));
        }

        public void Lock(Type type)
        {
            _locked.Add(type);
        }

        public void Unlock<T>() where T : MonoBehaviour
        {
            Unlock(typeof(T));
        }

        public void Unlock(Type type)
        {
            _locked.Remove(type);
        }

        public bool Enable<T>() where T : MonoBehaviour
        {
            return Enable(typeof(T));
        }

        public bool Enable(Type type)
        {
            return Enable(GetOnly(type));
        }

        public bool Enable(MonoBehaviour view)
        {
            return SetActive(view, true);
        }

        public bool Disable<T>() where T : MonoBehaviour
        {
            return Disable(typeof(T));
        }

        public bool Disable(Type type)
        {
            return Disable(GetOnly(type));
        }

        public bool Disable(MonoBehaviour view)
        {
            return SetActive(view, false);
        }

        public void RemoveFromList<T>() where T : MonoBehaviour
        {
            RemoveFromList(typeof(T));
        }

        public void RemoveFromList(Type type)
        {
            RemoveFromList(GetOnly(type));
        }

        public void RemoveFromList(MonoBehaviour view)
        {
            _views.Remove(view);
        }

        public void Register(MonoBehaviour view)
        {
            // Ignores null and views already listed. The view is not reparented or reordered.
            if (view != null && !_views.Contains(view)) _views.Add(view);
        }

        private bool SetActive(MonoBehaviour view, bool status)
        {
            // A view not in the list is left untouched and reported as false.
            if (view == null || !_views.Contains(view)) return false;

            view.gameObject.SetActive(status);
            return true;
        }

        private void BringToFront(MonoBehaviour view)
        {
            // Views of the always-on-top types stay in front of every other view, in the order set.
            view.transform.SetAsLastSibling();
            // Example: with type A set on top before type B, a new view is followed first by every
            // A view, then by every B view, so B ends up frontmost.
            foreach (var type in _alwaysOnTop)
            {
                foreach (var top in _views)
                {
                    if (top != null && top.GetType() == type) top.transform.SetAsLastSibling();
                }
            }

            // If the new view's own type is always on top, it goes back to the very end, above
            // older views of that type.
            if (_alwaysOnTop.Contains(view.GetType())) view.transform.SetAsLastSibling();
        }
    }
}
