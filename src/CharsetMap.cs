/*
 * Maps MySQL character-set and collation identifiers to .NET Encoding objects. A static table of
 * charset rows (server name, encoding name, code page, max bytes per character) is built once and
 * shared by every instance. Each instance keeps its own collation and alias lists plus a current
 * client and unicode charset. A collation id resolves in two steps: FindCollationName turns it
 * into a name, then FindCharset looks that name up in the shared table. The constructor runs
 * Reset, which restores the latin1 client and utf8 unicode defaults.
 */
using System.Text;

namespace App.SqlBuilders {
  internal class CharsetMap {
    /// <summary>
    /// Static, so one table serves all instances; every read and the one-time fill go through
    /// charsetLock.
    /// </summary>
    private static ItemList<CharsetInfo> charsets = new ItemList<CharsetInfo>();
    private static object charsetLock = new object();
    private MySqlMessenger messenger;
    private int timeout;
    private int clock;
    private CharsetInfo clientCharset;
    private CharsetInfo unicodeCharset;
    private CharsetOptions options = new CharsetOptions();
    /// <summary>
    /// aliasNames/aliasEncodings and collationIds/collationNames are used as parallel pairs: a
    /// lookup finds an index in the first list and reads the value at that same index in the
    /// second.
    /// </summary>
    private StringIndex aliasNames = new StringIndex();
    private StringIndex aliasEncodings = new StringIndex();
    private StringIndex collationIds = new StringIndex();
    private StringIndex collationNames = new StringIndex();


    public CharsetMap() {
      Reset();
    }

    /// <summary>
    /// Clears the messenger, timeout and clock and fills the shared table if needed. It then sets
    /// the client charset to latin1 and the unicode charset to utf8 before clearing the four
    /// per-instance lists.
    /// </summary>
    internal void Reset() {
      messenger = null;
      timeout = 0;
      clock = 0;
      options.Clear();
      lock (charsetLock) {
        // The fill runs only while charsets.Count is 0 and inside the lock, so concurrent
        // resets of different instances cannot both add the rows. Several server names share one
        // encoding: cp1251, cp1251cias, cp1251csas and win1251 all use windows-1251 with code page
        // 1251.
        if (charsets.Count == 0) {
          AddCharset("latin1", "latin1", 1252, 1);
          AddCharset("ascii", "us-ascii", 20127, 1);
          AddCharset("big5", "big5", 950, 2);
          AddCharset("binary", "iso-8859-1", 20127, 1);
          AddCharset("cp1250", "windows-1250", 1250, 1);
          AddCharset("cp1251", "windows-1251", 1251, 1);
          AddCharset("cp1251cias", "windows-1251", 1251, 1);
          AddCharset("cp1251csas", "windows-1251", 1251, 1);
          AddCharset("cp1256", "cp1256", 1256, 1);
          AddCharset("cp1257", "windows-1257", 1257, 1);
          AddCharset("cp850", "ibm850", 850, 1);
          AddCharset("cp852", "ibm852", 852, 1);
          AddCharset("cp866", "cp866", 866, 1);
          AddCharset("cp932", "sjis", 932, 2);
          AddCharset("croat", "iso-8859-2", 28592, 1);
          AddCharset("czech", "iso-8859-2", 28592, 1);
          AddCharset("danish", "iso-8859-1", 1252, 1);
          AddCharset("dec8", "latin1", 1252, 1);
          AddCharset("dos", "ibm437", 437, 1);
          AddCharset("estonia", "iso-8859-13", 28603, 1);
          AddCharset("euc_kr", "euc-kr", 51949, 2);
          AddCharset("eucjpms", "EUC-JP", 51932, 3);
          AddCharset("euckr", "euc-kr", 51949, 2);
          AddCharset("gb2312", "gb2312", 936, 2);
          AddCharset("gbk", "gb2312", 936, 2);
          AddCharset("german1", "iso-8859-1", 1252, 1);
          AddCharset("greek", "greek", 28597, 1);
          AddCharset("hebrew", "hebrew", 28598, 1);
          AddCharset("hp8", "latin1", 1252, 1);
          AddCharset("hungarian", "iso-8859-2", 28592, 1);
          AddCharset("keybcs2", "latin1", 1252, 1);
          AddCharset("koi8_ru", "koi8-u", 21866, 1);
          AddCharset("koi8r", "koi8-u", 21866, 1);
          AddCharset("koi8u", "koi8-u", 21866, 1);
          AddCharset("latin1_de", "iso-8859-1", 1252, 1);
          AddCharset("latin2", "latin2", 28592, 1);
          AddCharset("latin3", "latin3", 28593, 1);
          AddCharset("latin4", "latin4", 28594, 1);
          AddCharset("latin5", "latin5", 28599, 1);
          AddCharset("latin7", "iso-8859-7", 28597, 1);
          AddCharset("latvian", "iso-8859-13", 28603, 1);
          AddCharset("latvian1", "iso-8859-13", 28603, 1);
          AddCharset("sjis", "sjis", 932, 2);
          AddCharset("swe7", "latin1", 1252, 1);
          AddCharset("tis620", "windows-874", 874, 1);
          AddCharset("ucs2", "UTF-16BE", 1201, 2);
          AddCharset("ujis", "EUC-JP", 51932, 3);
          AddCharset("usa7", "us-ascii", 20127, 1);
          AddCharset("utf16", "utf-16BE", 1201, 4);
          AddCharset("utf32", "utf-32BE", 12001, 4);
          AddCharset("utf8", "utf-8", 65001, 3);
          AddCharset("utf8mb4", "utf-8", 65001, 4);
          AddCharset("win1250", "windows-1250", 1250, 1);
          AddCharset("win1251", "windows-1251", 1251, 1);
          AddCharset("win1251ukr", "windows-1251", 1251, 1);
        }
      }
      clientCharset = FindCharset("latin1");
      unicodeCharset = FindCharset("utf8");
      aliasNames.Clear();
      aliasEncodings.Clear();
      collationIds.Clear();
      collationNames.Clear();
    }

    internal void SetMessenger(MySqlMessenger value) {
      messenger = value;
    }

    internal MySqlMessenger GetMessenger() {
      return messenger;
    }

    internal void SetHost(string host) {
      options.SetHost(host);
    }

    internal void SetClock(int value) {
      clock = value;
    }

    internal int GetClock() {
      return clock;
    }

    internal void SetTimeout(int value) {
      timeout = value;
    }

    internal int GetTimeout() {
      return timeout;
    }

    /// <summary>
    /// FindCollationName returns the name at the first index whose id matches, so with a repeated
    /// id the earliest registration is the one seen.
    /// </summary>
    internal void AddCollation(int id,
                               string name) {
      collationIds.Add(id);
      collationNames.Add(name);
    }

    /// <summary>
    /// A null alias is dropped without touching either list, but a null encodingName is still
    /// passed on with its alias.
    /// </summary>
    internal void AddCharsetAlias(string alias,
                                  string encodingName) {
      if (alias != null) {
        aliasNames.Add(alias);
        aliasEncodings.Add(encodingName);
      }
    }

    /// <summary>
    /// Linear scan; an id with no registered collation yields "latin1", so GetCharsetById looks up
    /// the latin1 row rather than failing.
    /// </summary>
    public string FindCollationName(int id) {
      for (int index = 0; index < collationIds.Size(); ++index) {
        int current = collationIds.GetInt(index);
        if (current == id) {
          return collationNames.Get(index);
        }
      }
      return "latin1";
    }

    /// <summary>
    /// Example: after AddCollation(33, "utf8"), GetCharsetById(33) looks up "utf8" in the shared
    /// table, while an unregistered id looks up "latin1". The result is whatever FindCharset
    /// returns, which is null when no row matches.
    /// </summary>
    public CharsetInfo GetCharsetById(int id) {
      string name = FindCollationName(id);
      return FindCharset(name);
    }

    public void SetUnicodeCharset(string name) {
      unicodeCharset = FindCharset(name);
    }

    /// <summary>
    /// If FindCharset finds no row the field becomes null, and GetClientEncoding then falls back to
    /// iso-8859-1; SetUnicodeCharset likewise leads GetUnicodeEncoding to fall back to UTF-8.
    /// </summary>
    public void SetClientCharset(string name) {
      clientCharset = FindCharset(name);
    }

    /// <summary>
    /// Returns the encoding name stored at the index IndexOf finds for alias; null when alias is null or
    /// IndexOf returns a negative index.
    /// </summary>
    public string GetJavaEncoding(string alias) {
      int index;
      if (alias != null && (index = aliasNames.IndexOf(alias)) > -1) {
        return aliasEncodings.Get(index);
      } else {
        return null;
      }
    }

    public CharsetInfo GetClientCharset() {
      return clientCharset;
    }

    public Encoding GetClientEncoding() {
      return clientCharset == null ? Encoding.GetEncoding("iso-8859-1") : clientCharset.GetEncoding();
    }

    public Encoding GetUnicodeEncoding() {
      return unicodeCharset == null ? Encoding.UTF8 : unicodeCharset.GetEncoding();
    }

    public void ResetState() {
      Reset();
    }

    private void AddCharset(string name,
                            string encodingName,
                            int codePage,
                            int maxBytes) {
      CharsetInfo charset = new CharsetInfo();
      charset.Set(name, encodingName, codePage, maxBytes);
      charsets.Add(charset);
    }

    /// <summary>
    /// Returns the first row, in insertion order, for which Matches(name) is true, or null. The scan
    /// holds charsetLock, so it never reads the table while another thread is filling it.
    /// </summary>
    private CharsetInfo FindCharset(string name) {
      lock (charsetLock) {
        for (int index = 0; index < charsets.Count; ++index) {
          CharsetInfo charset = charsets[index];
          if (charset.Matches(name)) {
            return charset;
          }
        }
        return null;
      }
    }
  }
}
