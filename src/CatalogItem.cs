/*
 * Base of the schema cache entries: it keeps the source and default names handed down from the
 * catalog, the entry's own lookup key, and makes the keys by which names are compared.
 */
namespace App.SqlBuilders {
  internal abstract class CatalogItem {
    /// <summary>
    /// Options bit that asks for a fresh read, so the cache must not answer.
    /// </summary>
    internal const int BypassCache = 1;
    internal string SourceName;
    internal string DefaultName;
    internal string Key;

    protected CatalogItem(string sourceName, string defaultName) {
      SourceName = sourceName;
      DefaultName = defaultName;
    }

    /// <summary>
    /// The lookup key of a name: names that differ only in case share one key, and a missing name
    /// (a MySQL database has no schema level) has the empty key.
    /// </summary>
    internal static string ToKey(string name) {
      return name == null ? "" : name.ToLowerInvariant();
    }

    /// <summary>
    /// True when options ask to bypass the cache.
    /// </summary>
    internal bool BypassesCache(int options) {
      return (options & BypassCache) != 0;
    }
  }
}
