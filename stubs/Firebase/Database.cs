// Stand-in for Firebase.Database (Firebase Unity SDK, absent here): the Realtime Database as an in-memory tree.
// Writes are seen by later reads and queries; ValueChanged gets the current value when a handler is added and
// again after each write that changes it, on the next frame (as the SDK calls back later on the main thread).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        private static readonly FirebaseDatabase Instance = new FirebaseDatabase();

        public static FirebaseDatabase DefaultInstance
        {
            get { return Instance; }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(new string[0]); }
        }
    }

    public class Query
    {
        // The tree: nodes are SortedDictionary<string, object>, leaves string, long, double or bool.
        internal static SortedDictionary<string, object> Root = Node();
        private static readonly List<KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>> Listeners =
            new List<KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>>();
        private static readonly List<KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>> Pending =
            new List<KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>>();

        internal readonly string[] Path;
        private readonly string _orderBy;
        private readonly string _equalTo;
        private readonly int _limit;

        static Query()
        {
            PlayerLoop.ResetHooks.Add(() =>
            {
                Root = Node();
                Listeners.Clear();
                Pending.Clear();
            });
        }

        internal Query(string[] path, string orderBy = null, string equalTo = null, int limit = 0)
        {
            Path = path;
            _orderBy = orderBy;
            _equalTo = equalTo;
            _limit = limit;
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                var listener = new KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>(this, value);
                Listeners.Add(listener);
                Notify(listener);
            }
            remove
            {
                var i = Listeners.FindIndex(l => l.Key == this && l.Value == value);
                if (i >= 0)
                {
                    Listeners.RemoveAt(i);
                }
            }
        }

        public Query OrderByChild(string path)
        {
            return new Query(Path, path, _equalTo, _limit);
        }

        public Query EqualTo(string value)
        {
            return new Query(Path, _orderBy, value, _limit);
        }

        public Query LimitToFirst(int limit)
        {
            return new Query(Path, _orderBy, _equalTo, limit);
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            // The returned task has already completed with the current data; the SDK's task
            // completes later, once the value has been fetched.
            return Task.FromResult(Snapshot());
        }

        // A query keeps the children whose OrderByChild value equals EqualTo's, the first LimitToFirst of them in key
        // order; it does not sort by the child value (the game's only query asks for one value).
        private DataSnapshot Snapshot()
        {
            var value = Copy(Read(Root, Path));
            var node = value as SortedDictionary<string, object>;
            if (node != null && node.Count == 0)
            {
                value = node = null;
            }
            if (node != null && (_orderBy != null || _limit > 0))
            {
                IEnumerable<KeyValuePair<string, object>> children = node;
                if (_orderBy != null && _equalTo != null)
                {
                    var by = Split(_orderBy);
                    children = children.Where(c => Equals(Read(c.Value, by), _equalTo));
                }
                if (_limit > 0)
                {
                    children = children.Take(_limit);
                }
                node = Node();
                foreach (var c in children.ToList())
                {
                    node.Add(c.Key, c.Value);
                }
                value = node.Count > 0 ? node : null;
            }
            return new DataSnapshot(value);
        }

        // Sets each value at its path (null removes it, with the nodes left empty), then tells the listeners whose
        // value changed.
        internal static void Write(IEnumerable<KeyValuePair<string[], object>> writes)
        {
            writes = writes.Select(w => new KeyValuePair<string[], object>(w.Key, Normalize(w.Value))).ToList();
            var affected = Listeners.Where(l => writes.Any(w => Overlaps(l.Key.Path, w.Key)))
                .Select(l => new { Listener = l, Before = JsonConvert.SerializeObject(l.Key.Snapshot().Value) }).ToList();

            foreach (var w in writes)
            {
                Set(w.Key, w.Value);
            }

            foreach (var a in affected)
            {
                if (a.Before != JsonConvert.SerializeObject(a.Listener.Key.Snapshot().Value))
                {
                    Notify(a.Listener);
                }
            }
        }

        private static void Set(string[] path, object value)
        {
            var nodes = new List<SortedDictionary<string, object>> { Root };
            for (var i = 0; i < path.Length - 1; i++)
            {
                object next;
                if (!nodes[i].TryGetValue(path[i], out next) || !(next is SortedDictionary<string, object>))
                {
                    next = Node();
                    nodes[i][path[i]] = next;
                }
                nodes.Add((SortedDictionary<string, object>)next);
            }
            if (path.Length == 0)
            {
                Root = value as SortedDictionary<string, object> ?? Node();
            }
            else if (value == null)
            {
                nodes[path.Length - 1].Remove(path[path.Length - 1]);
            }
            else
            {
                nodes[path.Length - 1][path[path.Length - 1]] = value;
            }
            for (var i = nodes.Count - 1; i > 0; i--)
            {
                if (nodes[i].Count == 0)
                {
                    nodes[i - 1].Remove(path[i - 1]);
                }
            }
        }

        internal static string[] Split(string path)
        {
            return path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        }

        internal static object Read(object node, IEnumerable<string> path)
        {
            foreach (var key in path)
            {
                var dict = node as SortedDictionary<string, object>;
                if (dict == null || !dict.TryGetValue(key, out node))
                {
                    return null;
                }
            }
            return node;
        }

        internal static SortedDictionary<string, object> Node()
        {
            // Keys sort by ordinal string comparison, so "10" comes before "9"; Firebase puts keys
            // that parse as 32-bit integers first, in numeric order, which changes what
            // LimitToFirst and Children give for numeric keys.
            return new SortedDictionary<string, object>(StringComparer.Ordinal);
        }

        // One event per listener and frame, carrying the value at the time it is delivered.
        private static void Notify(KeyValuePair<Query, EventHandler<ValueChangedEventArgs>> listener)
        {
            if (Pending.Contains(listener))
            {
                return;
            }
            Pending.Add(listener);
            PlayerLoop.Post(() =>
            {
                Pending.Remove(listener);
                if (Listeners.Contains(listener))
                {
                    listener.Value(listener.Key, new ValueChangedEventArgs(listener.Key.Snapshot()));
                }
            });
        }

        private static bool Overlaps(string[] a, string[] b)
        {
            var n = Math.Min(a.Length, b.Length);
            return a.Take(n).SequenceEqual(b.Take(n));
        }

        private static object Copy(object value)
        {
            var node = value as SortedDictionary<string, object>;
            if (node == null)
            {
                return value;
            }
            var copy = Node();
            foreach (var pair in node)
            {
                copy.Add(pair.Key, Copy(pair.Value));
            }
            return copy;
        }

        // The value types the database keeps: whole numbers as long, others as double, maps as nodes (empty is none).
        private static object Normalize(object value)
        {
            if (value == null || value is string || value is bool)
            {
                return value;
            }
            var map = value as IDictionary;
            if (map != null)
            {
                var node = Node();
                foreach (DictionaryEntry entry in map)
                {
                    var child = Normalize(entry.Value);
                    if (child != null)
                    {
                        node[entry.Key.ToString()] = child;
                    }
                }
                return node.Count > 0 ? node : null;
            }
            if (value is float || value is double || value is decimal)
            {
                var d = Convert.ToDouble(value);
                return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? (object)(long)d : d;
            }
            if (value is IConvertible && !(value is char) && !(value is DateTime))
            {
                return Convert.ToInt64(value);
            }
            // Lists end up here and are refused, though the SDK accepts a list and stores it as a
            // node keyed by index.
            throw new ArgumentException("Invalid value type for the database: " + value.GetType());
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path)
        {
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(Path.Concat(Split(pathString)).ToArray());
        }

        public Task UpdateChildrenAsync(IDictionary<string, object> update)
        {
            Write(update.Select(p => new KeyValuePair<string[], object>(Path.Concat(Split(p.Key)).ToArray(), p.Value)));
            return Task.CompletedTask;
        }

        public Task RemoveValueAsync()
        {
            Write(new[] { new KeyValuePair<string[], object>(Path, null) });
            return Task.CompletedTask;
        }
    }

    public class DataSnapshot
    {
        private readonly object _value;

        internal DataSnapshot(object value)
        {
            _value = value;
        }

        // A node reads as a Dictionary<string, object>, as the SDK gives it.
        public object Value
        {
            get
            {
                var node = _value as SortedDictionary<string, object>;
                // A node keyed 0, 1, 2 also reads as a dictionary here; the SDK returns such
                // array-like nodes as a List<object>.
                return node == null ? _value : node.ToDictionary(p => p.Key, p => new DataSnapshot(p.Value).Value);
            }
        }

        public bool Exists
        {
            get { return _value != null; }
        }

        public long ChildrenCount
        {
            get { return Nodes().Count(); }
        }

        public IEnumerable<DataSnapshot> Children
        {
            get { return Nodes().Select(p => new DataSnapshot(p.Value)).ToList(); }
        }

        public DataSnapshot Child(string path)
        {
            return new DataSnapshot(Query.Read(_value, Query.Split(path)));
        }

        public object GetValue(bool useExportFormat)
        {
            // useExportFormat is ignored; in the SDK, true returns the value with its priority
            // included.
            return Value;
        }

        private IEnumerable<KeyValuePair<string, object>> Nodes()
        {
            return _value as SortedDictionary<string, object> ?? Enumerable.Empty<KeyValuePair<string, object>>();
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; private set; }

        // No database error happens in memory.
        public DatabaseError DatabaseError
        {
            get { return null; }
        }
    }

    public class DatabaseError
    {
    }
}
