/*
 * Map that keeps its keys in insertion order, so the schema cache lists entries in the order they
 * were added. KeyCursor walks a copy of the keys taken when it was made.
 */
using System.Collections.Generic;

namespace App.SqlBuilders {
  internal class LookupTable<TKey, TValue> {
    private Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();
    private List<TKey> keys = new List<TKey>();

    public bool ContainsKey(TKey key) {
      return values.ContainsKey(key);
    }

    /// <summary>
    /// Stores value under key, replacing an earlier value in its place.
    /// </summary>
    public void Put(TKey key, TValue value) {
      if (!values.ContainsKey(key)) {
        keys.Add(key);
      }
      values[key] = value;
    }

    /// <summary>
    /// Removes key; false when it was not there.
    /// </summary>
    public bool Remove(TKey key) {
      keys.Remove(key);
      return values.Remove(key);
    }

    /// <summary>
    /// The value under key, or the default when it is not there.
    /// </summary>
    public TValue Get(TKey key) {
      TValue value;
      values.TryGetValue(key, out value);
      return value;
    }

    public KeyCursor GetKeys() {
      List<object> copy = new List<object>();
      foreach (TKey key in keys) {
        copy.Add(key);
      }
      return new KeyCursor(copy);
    }
  }

  internal sealed class KeyCursor {
    private List<object> keys;
    private int next;

    internal KeyCursor(List<object> keys) {
      this.keys = keys;
    }

    public bool HasNext() {
      return next < keys.Count;
    }

    public object Next() {
      return keys[next++];
    }
  }

  /// <summary>
  /// Untyped LookupTable used for the per-schema table, view and procedure maps.
  /// </summary>
  internal sealed class ObjectMap : LookupTable<object, object> {
  }
}
