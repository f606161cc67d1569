/*
 * What the messengers share: their base class, the trace logger they write to, their errors, the
 * receive deadline and the growable byte buffer that packets are cut from.
 */
using System;
using System.IO;

namespace App.SqlBuilders {
  /// <summary>
  /// Base of the protocol messengers that a SocketStream hands received bytes to.
  /// </summary>
  internal abstract class MessengerBase {
  }

  internal interface ITraceLogger {
    void Log(int level, string source, string message);

    /// <summary>
    /// Logs data; a length of -1 means all of it.
    /// </summary>
    void LogData(int level, string source, byte[] data, int length);

    /// <summary>
    /// The level up to which messages are logged.
    /// </summary>
    int GetLevel();
  }

  internal class MessengerException : Exception {
    public MessengerException(string message) : base(message) {
    }
  }

  internal sealed class ProtocolException : MessengerException {
    public ProtocolException(string message) : base(message) {
    }
  }

  internal static class ErrorFactory {
    /// <summary>
    /// The exception for a failure while doing action, for the caller to throw.
    /// </summary>
    public static MessengerException Create(string action, string message) {
      return new MessengerException(action + ": " + message);
    }
  }

  /// <summary>
  /// A point in time, for receive deadlines.
  /// </summary>
  internal sealed class ReceiveTimer {
    private DateTime time;

    public static ReceiveTimer Now() {
      ReceiveTimer timer = new ReceiveTimer();
      timer.time = DateTime.UtcNow;
      return timer;
    }

    public void AddSeconds(int seconds) {
      time = time.AddSeconds(seconds);
    }

    /// <summary>
    /// Negative when this is before other, zero when equal, positive when after.
    /// </summary>
    public int CompareTo(ReceiveTimer other) {
      return time.CompareTo(other.time);
    }
  }

  internal sealed class ByteStream : MemoryStream {
    public void Write(byte[] data) {
      Write(data, 0, data.Length);
    }
  }
}
