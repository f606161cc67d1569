/*
 * Collects key/value pairs and writes them as one connection string that ConnectionStringReader
 * reads back: "key=value;...", a value quoted with '"' (doubled inside) when it holds ';', '=',
 * a quote or white space at either end.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App.SqlBuilders {
  internal sealed class ConnectionStringWriter {
    private List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();

    /// <summary>
    /// A later Set of the same key, in any case, replaces the earlier one; a null value drops it.
    /// </summary>
    public void Set(string key, string value) {
      for (int i = pairs.Count - 1; i >= 0; i--) {
        if (string.Equals(pairs[i].Key, key, StringComparison.OrdinalIgnoreCase)) {
          pairs.RemoveAt(i);
        }
      }
      if (value != null) {
        pairs.Add(new KeyValuePair<string, string>(key, value));
      }
    }

    public string Build() {
      StringBuilder text = new StringBuilder();
      foreach (KeyValuePair<string, string> pair in pairs) {
        if (text.Length > 0) {
          text.Append(';');
        }
        text.Append(pair.Key).Append('=').Append(Quote(pair.Value));
      }
      return text.ToString();
    }

    private static string Quote(string value) {
      if (value.IndexOfAny(new char[] { ';', '=', '"', '\'' }) < 0 && value.Trim() == value) {
        return value;
      }
      return "\"" + value.Replace("\"", "\"\"") + "\"";
    }
  }
}
