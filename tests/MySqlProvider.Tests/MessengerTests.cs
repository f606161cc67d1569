/*
 * Runs MySqlMessenger against a live server and PacketAssembler on fixed bytes, and runs
 * Program.Main end to end while capturing what it prints. The server comes from
 * MYSQL_TEST_CONNECTION, with a local fallback.
 */
using System;
using System.Collections.Generic;
using System.Data.CData.MySQL;
using System.IO;
using System.Linq;
using System.Text;
using App.SqlBuilders;
using Xunit;

public class MessengerTests {
  internal static readonly string Connection = Environment.GetEnvironmentVariable("MYSQL_TEST_CONNECTION")
    ?? "Server=127.0.0.1;Port=3306;User=example;Password=example;Database=example";

  /// <summary>
  /// Port is a string on the builder, hence the parse before opening the messenger.
  /// </summary>
  private static MySqlMessenger Open() {
    var builder = new MySQLConnectionStringBuilder(Connection);
    return new MySqlMessenger(builder.Server, int.Parse(builder.Port));
  }

  [Fact]
  public void ReceivesTheServerGreetingAndLogsIt() {
    var logger = new Logger();
    MySqlMessenger messenger = Open();
    messenger.SetLogger(logger);
    byte[] greeting = messenger.ReceivePackets().Read(false);
    // The first three bytes, read little-endian, give the payload length, which leaves out the
    // four header bytes; the first payload byte must be 10.
    Assert.Equal(greeting.Length - 4, greeting[0] | greeting[1] << 8 | greeting[2] << 16);
    Assert.Equal(10, greeting[4]);
    Assert.Contains("Receive End.", logger.Lines);
    Assert.Contains("DataIn", logger.Lines);
  }

  [Fact]
  public void WaitingWithNothingToReceiveTimesOut() {
    MySqlMessenger messenger = Open();
    // This first call takes the greeting, so the call after the timeout of 1 is set has nothing to
    // read and must fail.
    messenger.ReceivePackets();
    messenger.SetSocketTimeout(1);
    var ex = Assert.Throws<MessengerException>(() => messenger.ReceivePackets());
    Assert.Contains("timeout", ex.Message);
  }

  [Fact]
  public void ATimeoutOfZeroWaitsForTheGreeting() {
    MySqlMessenger messenger = Open();
    // A timeout of 0 does not fail at once: the greeting is still returned.
    messenger.SetSocketTimeout(0);
    Assert.Equal(10, messenger.ReceivePackets().Read(false)[4]);
    messenger.SetOption("Timeout=5");
    Assert.Equal(5, messenger.GetSocketTimeout());
  }

  [Fact]
  public void APortWithoutServerFails() {
    // With no server on port 1, ReceivePackets raises MessengerException.
    var messenger = new MySqlMessenger("127.0.0.1", 1);
    Assert.Throws<MessengerException>(() => messenger.ReceivePackets());
  }

  [Fact]
  public void AssemblerCutsPacketsAcrossAppends() {
    var assembler = new PacketAssembler();
    Assert.False(assembler.IsComplete());
    assembler.Append(new byte[] { 2, 0 });
    assembler.Append(new byte[] { 0, 7, 0xAA });
    Assert.False(assembler.IsComplete());
    // Trace: header 2,0,0 gives length 2 and sequence 7, so the first packet needs AA and BB;
    // header 1,0,0 with sequence 8 then takes CC. Drained packets keep their four header bytes.
    assembler.Append(new byte[] { 0xBB, 1, 0, 0, 8, 0xCC });
    Assert.True(assembler.IsComplete());
    var queue = new PacketQueue();
    assembler.DrainTo(queue);
    Assert.Equal(new byte[] { 2, 0, 0, 7, 0xAA, 0xBB }, queue.Read(false));
    Assert.Equal(new byte[] { 1, 0, 0, 8, 0xCC }, queue.Read(false));
    Assert.Null(queue.Read(false));
    // A second drain adds nothing, so draining empties the assembler.
    assembler.DrainTo(queue);
    Assert.Null(queue.Read(false));
    assembler.Reset();
    Assert.False(assembler.IsComplete());
  }

  /// <summary>
  /// Keeps only message texts; binary data is ignored.
  /// </summary>
  private sealed class Logger : ITraceLogger {
    public List<string> Lines = new List<string>();
    public void Log(int level, string source, string message) { Lines.Add(message); }
    public void LogData(int level, string source, byte[] data, int length) { }
    public int GetLevel() { return 3; }
  }
}

public class ExampleTests {
  /// <summary>
  /// Console.Out is process-wide, so it is restored in finally even when Main throws; the
  /// assembly-level switch that turns off parallel tests keeps other output out of the capture.
  /// </summary>
  private static string Run(string connection) {
    var output = new StringWriter();
    TextWriter console = Console.Out;
    Console.SetOut(output);
    try {
      Program.Main(new[] { connection });
    } finally {
      Console.SetOut(console);
    }
    return output.ToString();
  }

  [Fact]
  public void LogsInAndNamesTheCharset() {
    string output = Run(MessengerTests.Connection);
    Assert.Contains("Server version: ", output);
    Assert.Contains("Server answered OK", output);
    Assert.Contains("Character set: ", output);
  }

  [Fact]
  public void AWrongPasswordGetsTheServerError() {
    var builder = new MySQLConnectionStringBuilder(MessengerTests.Connection);
    builder.Password = "wrong";
    Assert.Contains("Server error: Access denied", Run(builder.ConnectionString));
  }
}
