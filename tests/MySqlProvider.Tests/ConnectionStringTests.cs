/*
 * Checks that MySQLConnectionStringBuilder parses, quotes and rebuilds connection strings, rejects
 * unknown keywords and keeps defaults, and that ConnectionStringReader reads back what
 * ConnectionStringWriter writes.
 */
using System;
using System.Data.CData.MySQL;
using App.SqlBuilders;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConnectionStringTests {
  [Fact]
  public void ParsesAndRebuildsInKeysOrderWithHiddenOptionsLast() {
    // Keywords match in any case and spaces around names and values are trimmed; the single-quoted
    // password 'a;b''c' keeps its semicolon and turns the doubled quote into one, giving a;b'c.
    var builder = new MySQLConnectionStringBuilder("User=bob; Server = db1 ;Password='a;b''c';FullTextSearchMode=BOOLEAN;Port=3307;Use SSL=true");
    Assert.Equal("db1", builder.Server);
    Assert.Equal("a;b'c", builder.Password);
    Assert.True(builder.UseSSL);
    Assert.Equal("BOOLEAN", builder["fulltextsearchmode"]);
    // Rebuilt text uses lower-case keywords in Keys order with FullTextSearchMode after them, and
    // double-quotes the password because it holds ; and '; parsing that text again gives the same
    // password.
    Assert.Equal("password=\"a;b'c\";port=3307;server=db1;user=bob;use ssl=True;fulltextsearchmode=BOOLEAN", builder.ConnectionString);
    Assert.Equal("a;b'c", new MySQLConnectionStringBuilder(builder.ConnectionString).Password);
    // Assigning ConnectionString replaces every earlier value rather than merging with it.
    builder.ConnectionString = "Database=shop";
    Assert.Equal("database=shop", builder.ConnectionString);
    builder.Clear();
    Assert.Equal("", builder.ConnectionString);
  }

  [Fact]
  public void UnknownKeywordIsRejected() {
    var ex = Assert.Throws<ArgumentException>(() => new MySQLConnectionStringBuilder("Server=x;Colour=red"));
    // The message shows the keyword lower-cased.
    Assert.Equal("Keyword not supported: 'colour'", ex.Message);
    Assert.Throws<ArgumentException>(() => new MySQLConnectionStringBuilder()["No Such"] = "1");
  }

  [Fact]
  public void EmptyStringKeepsDefaults() {
    var builder = new MySQLConnectionStringBuilder("");
    Assert.Equal("", builder.ConnectionString);
    Assert.Equal("3306", builder.Port);
    Assert.Equal(30, builder.Timeout);
  }

  [Fact]
  public void KeywordAccessRemoveAndContainsKey() {
    var builder = new MySQLConnectionStringBuilder("Port=3307;Max Log File Size=5MB");
    Assert.Equal("5MB", builder["maxlogfilesize"]);
    Assert.True(builder.ContainsKey("MaxLogFileSize") && builder.ContainsKey("max log file size"));
    object value;
    Assert.True(builder.TryGetValue("charset", out value));
    Assert.Null(value);
    Assert.False(builder.TryGetValue("nothing", out value));
    // Remove returns true only when the keyword had a value set; afterwards Port reads its default
    // again.
    Assert.True(builder.Remove("PORT"));
    Assert.Equal("3306", builder.Port);
    Assert.False(builder.Remove("Port"));
    Assert.Equal("max log file size=5MB", builder.ConnectionString);
  }

  [Fact]
  public void ReaderAndWriterAgreeOnQuoting() {
    var writer = new ConnectionStringWriter();
    writer.Set("a", "1");
    writer.Set("b", " x=\"y\" ");
    // "A" replaces "a" ignoring case and is written last with the new spelling, and a null value
    // removes "c" altogether.
    writer.Set("A", "2");
    writer.Set("c", "gone");
    writer.Set("c", null);
    string text = writer.Build();
    Assert.Equal("b=\" x=\"\"y\"\" \";A=2", text);
    // The reader skips empty segments, gives the bare key d an empty value, trims unquoted text
    // and undoes single quotes with their doubled inner quote.
    var reader = new ConnectionStringReader(text + ";; d ;e= 'it''s' ");
    var pair = reader.ReadNext();
    Assert.Equal(new[] { "b", " x=\"y\" " }, new[] { pair.Key, pair.Value });
    pair = reader.ReadNext();
    Assert.Equal(new[] { "A", "2" }, new[] { pair.Key, pair.Value });
    pair = reader.ReadNext();
    Assert.Equal(new[] { "d", "" }, new[] { pair.Key, pair.Value });
    pair = reader.ReadNext();
    Assert.Equal(new[] { "e", "it's" }, new[] { pair.Key, pair.Value });
    Assert.Null(reader.ReadNext());
  }
}
