/*
 * One row of the charset table: the server's charset name, the .NET encoding name, its code page
 * and the most bytes one character takes.
 */
using System;
using System.Text;

namespace App.SqlBuilders {
  internal sealed class CharsetInfo {
    private string name;
    private string encodingName;
    private int codePage;
    private int maxBytes;

    public void Set(string name, string encodingName, int codePage, int maxBytes) {
      this.name = name;
      this.encodingName = encodingName;
      this.codePage = codePage;
      this.maxBytes = maxBytes;
    }

    /// <summary>
    /// True when value names this charset; server names are case-insensitive.
    /// </summary>
    public bool Matches(string value) {
      return string.Equals(name, value, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The .NET Encoding of this charset's code page.
    /// </summary>
    public Encoding GetEncoding() {
      return Encoding.GetEncoding(codePage);
    }
  }
}
