/*
 * Holds the registered analytics adapters, at most one per runtime type, and exposes a router that
 * forwards calls to all of them. Adding or removing an adapter clears a cached array. GetAdapters
 * rebuilds that array lazily from the dictionary, so the router reuses one array for its per-call
 * fan-out until the set of adapters changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Core.AnalyticsService.Services
{
    class AnalyticsService : Interfaces.IAnalyticsService
    {
        Interfaces.IAnalyticsAdapter[] _adaptersArray;
        Dictionary<Type, Interfaces.IAnalyticsAdapter> _adapters = new Dictionary<Type, Interfaces.IAnalyticsAdapter>();

        public AnalyticsService()
        {
            // The router is created in the constructor so it is usable even without injection;
            // PostConstruct replaces it only if it is null.
            Router = new Adapters.RouterAdapter(this);
        }

        public Interfaces.IAnalyticsAdapter Router { get; private set; }

        [PostConstruct]
        public void PostConstruct()
        {
            if(null == Router)
                Router = new Adapters.RouterAdapter(this);
        }

        public bool AddAdapter<T>() where T : Interfaces.IAnalyticsAdapter, new()
        {
            if(_adapters.ContainsKey(typeof(T)))
                return false;

            return AddAdapter(new T());
        }

        public bool AddAdapter(Interfaces.IAnalyticsAdapter adapter)
        {
            if(_adapters.ContainsKey(adapter.GetType()))
                return false;

            _adapters.Add(adapter.GetType(), adapter);
            _adaptersArray = null;

            return true;
        }

        public bool RemoveAdapter<T>() where T : Interfaces.IAnalyticsAdapter, new()
        {
            // The cached array is cleared even when nothing is removed; the return value tells
            // whether the type was registered.
            _adaptersArray = null;
            return _adapters.Remove(typeof(T));
        }

        public bool RemoveAdapter(Interfaces.IAnalyticsAdapter adapter)
        {
            _adaptersArray = null;
            // Removal goes by the adapter's type, so a different instance of the same type removes
            // the registered one.
            return _adapters.Remove(adapter.GetType());
        }

        public T GetAdapter<T>() where T : Interfaces.IAnalyticsAdapter, new()
        {
            if(!_adapters.ContainsKey(typeof(T)))
                throw new Exception("Unknown Analytics Adapter: " + typeof(T));

            return (T)_adapters[typeof(T)];
        }

        public Interfaces.IAnalyticsAdapter[] GetAdapters()
        {
            if(null == _adaptersArray)
                _adaptersArray = _adapters.Values.ToArray();

            return _adaptersArray;
        }
    }
}
