/*
 * Ordered list of strings, read back by index as text or as a number, and searched by value.
 */
using System.Collections.Generic;
using System.Globalization;

namespace App.SqlBuilders {
  internal sealed class StringIndex {
    private List<string> items = new List<string>();

    public void p() {
      items.Clear();
    }

    public void g(string value) {
      items.Add(value);
    }

    public void T(int value) {
      items.Add(value.ToString(CultureInfo.InvariantCulture));
    }

    public int D() {
      return items.Count;
    }

    public string D(int index) {
      return items[index];
    }

    public int E(int index) {
      return int.Parse(items[index], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The index of the first item equal to value, or -1.
    /// </summary>
    public int H(string value) {
      return items.IndexOf(value);
    }
  }
}
