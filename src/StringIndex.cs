/*
 * Ordered list of strings, read back by index as text or as a number, and searched by value.
 */
using System.Collections.Generic;
using System.Globalization;

namespace App.SqlBuilders {
  internal sealed class StringIndex {
    private List<string> items = new List<string>();

    public void Clear() {
      items.Clear();
    }

    public void Add(string value) {
      items.Add(value);
    }

    public void Add(int value) {
      items.Add(value.ToString(CultureInfo.InvariantCulture));
    }

    public int Size() {
      return items.Count;
    }

    public string Get(int index) {
      return items[index];
    }

    public int GetInt(int index) {
      return int.Parse(items[index], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The index of the first item equal to value, or -1.
    /// </summary>
    public int IndexOf(string value) {
      return items.IndexOf(value);
    }
  }
}
