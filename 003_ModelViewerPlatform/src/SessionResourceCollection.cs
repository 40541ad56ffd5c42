/*
 * Wraps a Dictionary of resources keyed by name; each call that changes it updates the dictionary
 * first and then raises CollectionChanged, so a call that throws raises nothing. Enumeration
 * yields key and resource pairs, which is what the explorer's filters cast each item to. Keys and
 * Values hand out the inner dictionary's live views.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ModelViewer.Platform
{
    /// <summary>
    /// Dictionary keyed by resource name that raises CollectionChanged so WPF views bound to it
    /// refresh. Every change raises Reset, since no item index is available to report.
    /// </summary>
    public class SessionResourceCollection : IDictionary<string, SessionResource>, INotifyCollectionChanged
    {
        Dictionary<string, SessionResource> innerList;
        bool isReadOnly;

        public SessionResourceCollection()
        {
            innerList = new Dictionary<string, SessionResource>();
            isReadOnly = false;
        }

        /// <summary>
        /// Get throws KeyNotFoundException for a missing key; set adds or replaces without a check
        /// and raises Reset either way.
        /// </summary>
        public SessionResource this[string key]
        {
            get { return innerList[key]; }
            set {
                innerList[key] = value;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public bool ContainsKey(string key)
        {
            return innerList.ContainsKey(key);
        }

        public int Count
        {
            get { return innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
        }

        /// <summary>
        /// Live view: it follows later changes, and changing this collection while looping over it
        /// throws InvalidOperationException.
        /// </summary>
        public ICollection<string> Keys
        {
            get { return innerList.Keys; }
        }

        public ICollection<SessionResource> Values
        {
            get { return innerList.Values; }
        }

        /// <summary>
        /// Keyed by the resource's own Name; a null or empty name throws ArgumentNullException, and
        /// a name already present throws ArgumentException from the dictionary.
        /// </summary>
        public void Add(SessionResource value)
        {
            if (String.IsNullOrEmpty(value.Name))
                throw new ArgumentNullException("SessionResource.Name");

            innerList.Add(value.Name, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Add(string key, SessionResource value)
        {
            innerList.Add(key, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// The resource type comes from GetTypeFromFilename; SessionResource&lt;&gt; is closed over
        /// it and created through its parameterless constructor before Name and Filename are set.
        /// ModelExplorer, for example, passes the bare file name as the key and the full path as
        /// the filename.
        /// </summary>
        public void Add(string key, string filename)
        {
            var type = typeof(SessionResource<>);
            var resType = SessionResource.GetTypeFromFilename(filename);
            var obj = (SessionResource)Activator.CreateInstance(type.MakeGenericType(resType));

            obj.Name = key;
            obj.Filename = filename;

            innerList.Add(key, obj);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// The key is taken from the pair, so it need not match the resource's Name.
        /// </summary>
        public void Add(KeyValuePair<string, SessionResource> item)
        {
            innerList.Add(item.Key, item.Value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Clear()
        {
            innerList.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Both key and value must match; the value is compared with default equality.
        /// </summary>
        public bool Contains(KeyValuePair<string, SessionResource> item)
        {
            return innerList.Contains(item);
        }

        /// <summary>
        /// Copies without raising any event, since nothing in the collection changes.
        /// </summary>
        public void CopyTo(KeyValuePair<string, SessionResource>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, SessionResource>>)innerList).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Raises Reset when the key was there.
        /// </summary>
        public bool Remove(string key)
        {
            if (!innerList.Remove(key))
                return false;

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return true;
        }

        /// <summary>
        /// Removes only when both the key and the value match.
        /// </summary>
        public bool Remove(KeyValuePair<string, SessionResource> item)
        {
            // Contains checks the pair first; only then does Remove by key run and raise Reset.
            return Contains(item) && Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<string, SessionResource>> GetEnumerator()
        {
            return (IEnumerator<KeyValuePair<string, SessionResource>>)innerList.GetEnumerator();
        }

        public bool TryGetValue(string key, out SessionResource value)
        {
            return innerList.TryGetValue(key, out value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Handlers run synchronously on the thread that made the change; with no subscribers,
        /// nothing happens.
        /// </summary>
        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }
    }
}
