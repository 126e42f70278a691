using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrideZa.IOM2Rhino.OpenModelRS;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// The objects of one kind in a model, keyed by name. An object added with Id 0, or with an id
    /// another object holds, gets the next free id; one added without a name gets its default
    /// prefix and id as name (e.g. "Member3").
    /// </summary>
    public class SimpleStorage<T> : IEnumerable<KeyValuePair<string, T>> where T : OpenModelObject
    {
        private readonly Dictionary<string, T> _items = new Dictionary<string, T>();

        public SimpleStorage(RhinoModel owner)
        {
        }

        /// <summary>
        /// The copy holds the same object instances as the source.
        /// </summary>
        public SimpleStorage(RhinoModel owner, SimpleStorage<T> copyFrom) : this(owner)
        {
            foreach (KeyValuePair<string, T> item in copyFrom._items)
            {
                _items.Add(item.Key, item.Value);
            }
        }

        public int Count => _items.Count;

        public ICollection<T> Values => _items.Values;

        public T this[string key] => _items[key];

        public bool ContainsKey(string key)
        {
            return _items.ContainsKey(key);
        }

        /// <summary>
        /// An object stored under the same name replaces the one held before.
        /// </summary>
        public void Add(T item)
        {
            ValidateReferences(item);
            if (item.Id <= 0 || _items.Values.Any(x => x.Id == item.Id && x != item))
            {
                item.Id = _items.Count == 0 ? 1 : Math.Max(_items.Values.Max(x => x.Id), 0) + 1;
            }
            if (string.IsNullOrEmpty(item.Name))
            {
                item.Name = item.DefaultPrefix() + item.Id;
            }
            _items[item.Name] = item;
        }

        public T GetById(int id)
        {
            return _items.Values.FirstOrDefault(x => x.Id == id);
        }

        public T GetByGuid(Guid guid)
        {
            return _items.Values.FirstOrDefault(x => x.Guid == guid);
        }

        /// <summary>
        /// Returns the stored object with the same guid or name, else adds the object; null stays null.
        /// </summary>
        public T GetOrAdd(T item)
        {
            if (item == null)
            {
                return null;
            }
            T stored = Find(item);
            if (stored != null)
            {
                return stored;
            }
            Add(item);
            return item;
        }

        /// <summary>
        /// Puts the object in place of the stored one with the same guid or name, under that one's id.
        /// </summary>
        public T UpdateOrAdd(T item)
        {
            T stored = Find(item);
            if (stored != null)
            {
                _items.Remove(_items.First(x => x.Value == stored).Key);
                item.Id = stored.Id;
            }
            Add(item);
            return item;
        }

        protected virtual T Find(T item)
        {
            T stored = GetByGuid(item.Guid);
            if (stored == null && !string.IsNullOrEmpty(item.Name))
            {
                _items.TryGetValue(item.Name, out stored);
            }
            return stored;
        }

        /// <summary>
        /// Points the references of an object being added at the objects of the model's other storages.
        /// </summary>
        protected virtual void ValidateReferences(T item)
        {
        }

        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
