/*
 * Checks CharsetMap's lookups by collation id, by client and unicode charset name, and by alias,
 * including what each falls back to when a name or id is unknown.
 */
using App.SqlBuilders;
using Xunit;

public class CharsetMapTests {
  [Fact]
  public void CollationIdsResolveToCharsetsAndEncodings() {
    var map = new CharsetMap();
    // Adding id 33 a second time keeps the first name, so FindCollationName(33) still returns
    // "utf8" after "latin2" is added.
    map.AddCollation(33, "utf8");
    map.AddCollation(33, "latin2");
    map.AddCollation(8, "LATIN1");
    Assert.Equal("utf8", map.FindCollationName(33));
    Assert.Equal(65001, map.GetCharsetById(33).GetEncoding().CodePage);
    Assert.Equal(1252, map.GetCharsetById(8).GetEncoding().CodePage);
    // An id that was never added resolves to "latin1", and ResetState drops added ids, so 33 then
    // falls back the same way.
    Assert.Equal("latin1", map.FindCollationName(999));
    Assert.Equal(1252, map.GetCharsetById(999).GetEncoding().CodePage);
    map.ResetState();
    Assert.Equal("latin1", map.FindCollationName(33));
  }

  [Fact]
  public void ClientAndUnicodeCharsetsFallBack() {
    var map = new CharsetMap();
    Assert.Equal(1252, map.GetClientEncoding().CodePage);
    map.SetClientCharset("cp1251");
    Assert.Equal(1251, map.GetClientEncoding().CodePage);
    map.SetClientCharset("klingon");
    Assert.Equal(28591, map.GetClientEncoding().CodePage);
    map.SetUnicodeCharset("ucs2");
    Assert.Equal(1201, map.GetUnicodeEncoding().CodePage);
    map.SetUnicodeCharset("nothing");
    Assert.Equal(65001, map.GetUnicodeEncoding().CodePage);
  }

  [Fact]
  public void AliasesMapToEncodingNames() {
    var map = new CharsetMap();
    map.AddCharsetAlias("Cp1252", "windows-1252");
    map.AddCharsetAlias(null, "dropped");
    Assert.Equal("windows-1252", map.GetJavaEncoding("Cp1252"));
    // Alias lookup is case-sensitive, and the alias with a null name is not stored.
    Assert.Null(map.GetJavaEncoding("cp1252"));
    Assert.Null(map.GetJavaEncoding(null));
  }
}
