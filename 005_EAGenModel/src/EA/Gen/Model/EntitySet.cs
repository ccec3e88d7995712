/*
 * Wraps Entity Framework 6 sets and navigation collections so that callers work with interface
 * types while the context tracks the concrete entity classes. EntitySet forwards its Expression
 * and Provider to the DbSet, so EF's provider translates LINQ written against IEntitySet and runs
 * it in the database. Its add and remove calls cast each item to the entity class.
 * CollectionAdapter does the same for in-memory navigation collections such as Element.Children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace EA.Gen.Model
{
    /// <summary>
    /// A table seen through the interface of its entity: queries run on the table itself.
    /// </summary>
    public interface IEntitySet<TI> : IQueryable<TI>
    {
        TI Add(TI item);
        TI Remove(TI item);
        void AddRange(IEnumerable<TI> items);
        void RemoveRange(IEnumerable<TI> items);

        /// <summary>
        /// Adds all the items to the context at once; they are written by the next SaveChanges.
        /// </summary>
        void BulkAdd(IEnumerable<TI> items);
    }

    /// <summary>
    /// T must be a class implementing TI; the casts in Add and Remove throw InvalidCastException
    /// for any other implementation of TI.
    /// </summary>
    public class EntitySet<TI, T> : IEntitySet<TI> where T : class, TI
    {
        private readonly DbSet<T> _set;

        public EntitySet(DbSet<T> set)
        {
            _set = set;
        }

        public Type ElementType => typeof(TI);
        public Expression Expression => ((IQueryable)_set).Expression;
        public IQueryProvider Provider => ((IQueryable)_set).Provider;
        /// <summary>
        /// IEnumerable&lt;T&gt; is covariant for reference types, so the DbSet is also an
        /// IEnumerable&lt;TI&gt;; enumerating runs the set's query against the database.
        /// </summary>
        public IEnumerator<TI> GetEnumerator() => ((IEnumerable<TI>)_set).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public TI Add(TI item) => _set.Add((T)item);
        public TI Remove(TI item) => _set.Remove((T)item);
        /// <summary>
        /// ToArray casts every item before DbSet.AddRange is called, so a bad item throws before
        /// any entity is added.
        /// </summary>
        public void AddRange(IEnumerable<TI> items) => _set.AddRange(items.Cast<T>().ToArray());
        public void RemoveRange(IEnumerable<TI> items) => _set.RemoveRange(items.Cast<T>().ToArray());
        /// <summary>
        /// Delegates to AddRange; no separate bulk path to the database is used.
        /// </summary>
        public void BulkAdd(IEnumerable<TI> items) => AddRange(items);
    }

    /// <summary>
    /// A navigation collection of entities seen through their interface.
    /// </summary>
    public class CollectionAdapter<TI, T> : ICollection<TI> where T : TI
    {
        private readonly ICollection<T> _items;

        public CollectionAdapter(ICollection<T> items)
        {
            _items = items;
        }

        public int Count => _items.Count;
        public bool IsReadOnly => _items.IsReadOnly;
        public void Add(TI item) => _items.Add((T)item);
        public void Clear() => _items.Clear();
        /// <summary>
        /// A null or non-T item returns false instead of throwing, because the pattern match fails.
        /// </summary>
        public bool Contains(TI item) => item is T t && _items.Contains(t);
        public bool Remove(TI item) => item is T t && _items.Remove(t);
        public void CopyTo(TI[] array, int index)
        {
            // Writes items in enumeration order starting at index; the array must have room, or
            // the assignment throws IndexOutOfRangeException.
            foreach (var item in _items)
                array[index++] = item;
        }
        public IEnumerator<TI> GetEnumerator() => _items.Cast<TI>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
