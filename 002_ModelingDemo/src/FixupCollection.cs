/*
 * Keeps one side of a two-way relationship in step with the other. The owner passes three
 * delegates that test, set and clear an item's reference to the owner, and Add and Remove call
 * them only when the link is not already in that state. Because setting the item's reference in
 * turn edits this collection again, those checks are what end the back-and-forth calls. Items are
 * held as dictionary keys, so duplicates collapse to one entry.
 */
namespace ModelingDemo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class FixupCollection<TFrom, TTo> : ICollection<TTo>
    {
        private readonly TFrom _owner;
        private readonly Func<TFrom, TTo, bool> _contains;
        private readonly Action<TFrom, TTo> _add;
        private readonly Action<TFrom, TTo> _remove;
        /// <summary>
        /// Only the keys are used; every value is true. Keys use the item type's equality, so two
        /// items that compare equal count as one.
        /// </summary>
        private readonly Dictionary<TTo, bool> _items = new Dictionary<TTo, bool>();

        public FixupCollection(TFrom owner, Func<TFrom, TTo, bool> contains, Action<TFrom, TTo> add, Action<TFrom, TTo> remove)
        {
            _owner = owner;
            _contains = contains;
            _add = add;
            _remove = remove;
        }

        public void Add(TTo item)
        {
            // Null (default) items are skipped without error.
            if (!Equals(item, default(TTo)))
            {
                if (!_items.ContainsKey(item))
                {
                    _items.Add(item, true);
                }

                // Example: Add(a) with a unlinked stores a, then sets a's reference; that setter
                // calls Contains, finds a already stored and does not call Add again.
                if (!_contains(_owner, item))
                {
                    _add(_owner, item);
                }
            }
        }

        public void Clear()
        {
            // Removes each item through Remove, so each back-reference is cleared too; a copy of the
            // keys is walked, as clearing a back-reference calls Remove on this collection again.
            foreach (var item in new List<TTo>(_items.Keys))
            {
                Remove(item);
            }
        }

        public bool Contains(TTo item)
        {
            return _items.ContainsKey(item);
        }

        public void CopyTo(TTo[] array, int arrayIndex)
        {
            _items.Keys.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(TTo item)
        {
            var removed = false;

            if (!Equals(item, default(TTo)))
            {
                // The result reports only the local dictionary; the back-reference is still
                // cleared whenever the item points at the owner, even if it was never stored here.
                removed = _items.Remove(item);

                if (_contains(_owner, item))
                {
                    _remove(_owner, item);
                }
            }

            return removed;
        }

        public IEnumerator<TTo> GetEnumerator()
        {
            return _items.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.Keys.GetEnumerator();
        }
    }
}
