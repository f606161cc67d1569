/*
 * Reads a connection string pair by pair: "key=value" pairs separated by ';', white space around
 * keys and values dropped. A value may be quoted with '"' or '\'', the quote doubled inside, so it
 * can hold ';', '=' and quotes. Empty pieces between separators are skipped.
 */
using System.Text;

namespace App.SqlBuilders {
  internal sealed class ConnectionStringPair {
    public string Key;
    public string Value;
  }

  internal sealed class ConnectionStringReader {
    private string text;
    private int position;

    public ConnectionStringReader(string text) {
      if (text == null) {
        text = "";
      }
      this.text = text;
    }

    /// <summary>
    /// The next pair, or null at the end. A piece without '=' is a key with an empty value.
    /// </summary>
    public ConnectionStringPair ReadNext() {
      while (position < text.Length) {
        int start = position;
        while (position < text.Length && text[position] != '=' && text[position] != ';') {
          position++;
        }
        string key = text.Substring(start, position - start).Trim();
        string value = "";
        if (position < text.Length && text[position] == '=') {
          position++;
          value = ReadValue();
        }
        position++;
        if (key.Length > 0) {
          ConnectionStringPair pair = new ConnectionStringPair();
          pair.Key = key;
          pair.Value = value;
          return pair;
        }
      }
      return null;
    }

    /// <summary>
    /// Reads up to the next ';' outside quotes and leaves position on it.
    /// </summary>
    private string ReadValue() {
      while (position < text.Length && char.IsWhiteSpace(text[position])) {
        position++;
      }
      if (position < text.Length && (text[position] == '"' || text[position] == '\'')) {
        char quote = text[position++];
        StringBuilder value = new StringBuilder();
        while (position < text.Length) {
          char c = text[position++];
          if (c == quote) {
            if (position < text.Length && text[position] == quote) {
              position++;
            } else {
              break;
            }
          }
          value.Append(c);
        }
        while (position < text.Length && text[position] != ';') {
          position++;
        }
        return value.ToString();
      }
      int start = position;
      while (position < text.Length && text[position] != ';') {
        position++;
      }
      return text.Substring(start, position - start).Trim();
    }
  }
}
