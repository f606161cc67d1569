/*
 * The library's example: reads a connection string, connects to the server it names, prints the
 * server's version, logs in with mysql_native_password and prints the server's character set.
 * Usage: mono Example.exe "Server=127.0.0.1;Port=3306;User=...;Password=...;Database=..."
 */
using System;
using System.Collections.Generic;
using System.Data.CData.MySQL;
using System.Security.Cryptography;
using System.Text;
using App.SqlBuilders;

/// <summary>
/// Talks to a MySQL server directly over MessengerBase's packet layer: it reads the greeting,
/// answers it with a handshake response, then runs one query and reads the text result set by hand.
/// </summary>
internal static class Program {
  internal static int Main(string[] args) {
    MySQLConnectionStringBuilder builder = new MySQLConnectionStringBuilder(args.Length > 0 ? args[0] : "");
    Console.WriteLine("Connection string: " + builder.ConnectionString);
    try {
      MySqlMessenger messenger = new MySqlMessenger(builder.Server, int.Parse(builder.Port));
      // A packet here is a 4-byte header followed by the body, so byte 4 is the protocol version
      // and the version text starts at byte 5.
      byte[] greeting = messenger.ReceivePackets().Read(false);
      int end = Array.IndexOf(greeting, (byte)0, 5);
      // For a version "8.0.0", bytes 5 to 9 hold the text, end is 10 and the length is end - 5 =
      // 5.
      Console.WriteLine("Server version: " + Encoding.ASCII.GetString(greeting, 5, end - 5));
      // After the version: connection id (4), scramble part 1 (8), filler (1), capabilities (2),
      // charset (1), status (2), capabilities (2), scramble length (1), reserved (10), part 2.
      int charset = greeting[end + 1 + 4 + 8 + 1 + 2];
      byte[] scramble = new byte[20];
      // end + 5 skips the NUL (1) and the connection id (4); the scramble needs both parts, 8 + 12
      // = 20 bytes.
      Array.Copy(greeting, end + 5, scramble, 0, 8);
      // Part 2 starts 32 bytes past the NUL; only 12 bytes are copied, leaving out its trailing
      // NUL.
      Array.Copy(greeting, end + 1 + 4 + 8 + 1 + 2 + 1 + 2 + 2 + 1 + 10, scramble, 8, 12);

      // The greeting used sequence 0, so the reply must carry 1.
      byte[] reply = messenger.SendData(Packet(1, HandshakeResponse(builder, scramble)), true).Read(true);
      if (reply[4] == 0xFF) {
        // 13 skips the header (4), the 0xFF marker (1), the error code (2) and the '#' plus
        // five-character SQL state (6).
        Console.WriteLine("Server error: " + Encoding.UTF8.GetString(reply, 13, reply.Length - 13));
        return 1;
      }
      Console.WriteLine("Server answered OK");

      CharsetMap map = new CharsetMap();
      // A new command restarts the sequence at 0.
      PacketQueue rows = messenger.SendData(Packet(0, Query("SELECT ID, CHARACTER_SET_NAME FROM information_schema.COLLATIONS WHERE CHARACTER_SET_NAME IS NOT NULL")), true);
      int eofs = 0;
      // The column definitions end at the first EOF and the rows at the second, so rows are read
      // only while eofs is 1.
      while (eofs < 2) {
        byte[] row = rows.Read(true);
        // A 0xFE body under 9 bytes is an EOF packet, not a row.
        if (row[4] == 0xFE && row.Length < 13) {
          eofs++;
        } else if (eofs == 1) {
          // Each column is prefixed by a one-byte length; for ID "33", row[4] is 2, nameAt is 7
          // and the name starts at 8.
          int nameAt = 5 + row[4];
          map.AddCollation(int.Parse(Encoding.ASCII.GetString(row, 5, row[4])), Encoding.ASCII.GetString(row, nameAt + 1, row[nameAt]));
        }
      }
      CharsetInfo known = map.GetCharsetById(charset);
      Console.WriteLine("Character set: " + map.FindCollationName(charset) + " (" + (known == null ? "no .NET encoding in the table" : known.GetEncoding().WebName) + ")");
      return 0;
    } catch (MessengerException ex) {
      Console.WriteLine("Error: " + ex.Message);
      return 1;
    }
  }

  /// <summary>
  /// Builds a protocol-41 handshake response: flags, a 16 MiB maximum packet, a charset byte, 23
  /// reserved zeros, then the NUL-terminated user, the length-prefixed token, and the database and
  /// plugin name.
  /// </summary>
  private static byte[] HandshakeResponse(MySQLConnectionStringBuilder builder, byte[] scramble) {
    List<byte> body = new List<byte>();
    // CLIENT_LONG_PASSWORD | CLIENT_CONNECT_WITH_DB | CLIENT_PROTOCOL_41 | CLIENT_SECURE_CONNECTION | CLIENT_PLUGIN_AUTH
    body.AddRange(BitConverter.GetBytes(0x1 | 0x8 | 0x200 | 0x8000 | 0x80000));
    body.AddRange(BitConverter.GetBytes(1 << 24));
    body.Add(45);
    body.AddRange(new byte[23]);
    body.AddRange(Encoding.UTF8.GetBytes(builder.User + "\0"));
    byte[] token = NativePassword(builder.Password, scramble);
    // The token length is 0 or 20 and fits one byte.
    body.Add((byte)token.Length);
    body.AddRange(token);
    body.AddRange(Encoding.UTF8.GetBytes(builder.Database + "\0mysql_native_password\0"));
    return body.ToArray();
  }

  /// <summary>
  /// SHA1(password) XOR SHA1(scramble + SHA1(SHA1(password))); empty for no password.
  /// </summary>
  private static byte[] NativePassword(string password, byte[] scramble) {
    if (string.IsNullOrEmpty(password)) {
      return new byte[0];
    }
    using (SHA1 sha1 = SHA1.Create()) {
      byte[] stage1 = sha1.ComputeHash(Encoding.UTF8.GetBytes(password));
      // 20 scramble bytes followed by the 20-byte SHA1 of stage1.
      byte[] salted = new byte[40];
      scramble.CopyTo(salted, 0);
      sha1.ComputeHash(stage1).CopyTo(salted, 20);
      byte[] token = sha1.ComputeHash(salted);
      for (int i = 0; i < token.Length; i++) {
        token[i] ^= stage1[i];
      }
      return token;
    }
  }

  /// <summary>
  /// A COM_QUERY body: command byte 0x03 followed by the SQL text, with no terminator.
  /// </summary>
  private static byte[] Query(string sql) {
    byte[] text = Encoding.UTF8.GetBytes(sql);
    byte[] body = new byte[text.Length + 1];
    body[0] = 0x03;
    text.CopyTo(body, 1);
    return body;
  }

  private static byte[] Packet(byte sequence, byte[] body) {
    byte[] packet = new byte[body.Length + 4];
    // The length takes three little-endian bytes, so the body must stay under 2^24 bytes.
    packet[0] = (byte)body.Length;
    packet[1] = (byte)(body.Length >> 8);
    packet[2] = (byte)(body.Length >> 16);
    packet[3] = sequence;
    body.CopyTo(packet, 4);
    return packet;
  }
}
