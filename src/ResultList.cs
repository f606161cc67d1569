/*
 * Lists used by the provider: ResultList for query answers, ObjectList for untyped items, ChunkList
 * for received packets and ItemList for table rows.
 */
using System.Collections.Generic;

namespace App.SqlBuilders {
  internal class ResultList<TItem> : List<TItem> {
  }

  internal sealed class ObjectList : List<object> {
  }

  internal sealed class ChunkList<T> : List<T> {
  }

  internal sealed class ItemList<T> : List<T> {
  }
}
