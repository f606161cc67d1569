/*
 * Lists used by the provider: ResultList for query answers, ObjectList for untyped items, ChunkList
 * for received packets and ItemList for table rows, each with the short names its callers use.
 */
using System.Collections.Generic;

namespace App.SqlBuilders {
  internal class ResultList<TItem> : List<TItem> {
    public int y() {
      return Count;
    }

    public TItem kj(int index) {
      return this[index];
    }

    /// <summary>
    /// Appends every item of other.
    /// </summary>
    public void T(ResultList<TItem> other) {
      AddRange(other);
    }

    public TItem[] r() {
      return ToArray();
    }
  }

  internal sealed class ObjectList : List<object> {
    public int x() {
      return Count;
    }

    public object E(int index) {
      return this[index];
    }
  }

  internal sealed class ChunkList<T> : List<T> {
  }

  internal sealed class ItemList<T> : List<T> {
  }
}
