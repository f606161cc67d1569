/*
 * TCP connection of a MySqlMessenger. It connects on first use, writes requests (at once, or held
 * until flushed in buffered mode) and pumps the bytes that arrive into the messenger. Every option
 * is kept as a name=value setting; the host name, port, connect timeout, local address, buffer
 * size and retries are used when connecting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace App.SqlBuilders {
  internal sealed class SocketStream {
    private Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private MySqlMessenger receiver;
    private ITraceLogger logger;
    private TcpClient client;
    private NetworkStream stream;
    private MemoryStream held = new MemoryStream();
    private byte[] readBuffer;
    private bool buffered;
    private bool flushOnWrite;
    private int lastSent;

    public SocketStream(string host, int port) {
      Set("HostName", host);
      Set("Port", port);
    }

    public void SetReceiver(MySqlMessenger messenger) {
      receiver = messenger;
    }

    /// <summary>
    /// Connects when needed, then hands what has arrived to the messenger, or waits briefly
    /// when nothing has.
    /// </summary>
    public void Receive() {
      Connect();
      if (!client.Client.Poll(50000, SelectMode.SelectRead)) {
        return;
      }
      int count = stream.Read(readBuffer, 0, readBuffer.Length);
      if (count == 0) {
        throw ErrorFactory.Create("Receiving", "The connection was closed by the server.");
      }
      byte[] data = new byte[count];
      Array.Copy(readBuffer, data, count);
      receiver.ProcessPayload(data);
    }

    /// <summary>
    /// Called by the messenger after each batch; each batch is its own array, so nothing is
    /// released here.
    /// </summary>
    public void ReleaseBatch() {
    }

    /// <summary>
    /// Writes data, or holds it in buffered mode unless every write is flushed.
    /// </summary>
    public void Write(byte[] data) {
      held.Write(data, 0, data.Length);
      if (!buffered || flushOnWrite) {
        Flush();
      }
    }

    /// <summary>
    /// Sends what is held.
    /// </summary>
    public void Flush() {
      Connect();
      byte[] data = held.ToArray();
      held.SetLength(0);
      stream.Write(data, 0, data.Length);
      stream.Flush();
      lastSent = data.Length;
      if (logger != null) {
        logger.Log(3, "SocketStream", "Sent " + data.Length + " bytes.");
      }
    }

    public void SetBuffered(bool value) {
      buffered = value;
    }

    public void SetFlushOnWrite(bool value) {
      flushOnWrite = value;
    }

    /// <summary>
    /// The "Timeout" setting in seconds, 30 when it is not set.
    /// </summary>
    public int GetTimeout() {
      return GetInt("Timeout", 30);
    }

    public void SetTimeout(int seconds) {
      Set("Timeout", seconds);
    }

    public int GetSentLength() {
      return lastSent;
    }

    /// <summary>
    /// "name=value" sets an option and returns null; a plain name returns that setting, or null.
    /// </summary>
    public string Config(string text) {
      int equals = text.IndexOf('=');
      if (equals >= 0) {
        settings[text.Substring(0, equals).Trim()] = text.Substring(equals + 1).Trim();
        return null;
      }
      string value;
      settings.TryGetValue(text, out value);
      return value;
    }

    public void SetHostName(string value) {
      Set("HostName", value);
    }

    public void SetConnectTimeout(int value) {
      Set("ConnectTimeout", value);
    }

    public void SetLocalAddress(string value) {
      Set("LocalAddress", value);
    }

    public void SetCertificate(string value) {
      Set("Certificate", value);
    }

    public void SetKeyStore(string value) {
      Set("KeyStore", value);
    }

    public void SetValue(string value) {
      Set("Value", value);
    }

    public void SetSocketFile(string value) {
      Set("SocketFile", value);
    }

    public void SetBufferSize(int value) {
      Set("BufferSize", value);
    }

    public void SetNode(string value) {
      Set("Node", value);
    }

    public void SetAddress(string value) {
      Set("Address", value);
    }

    public void SetPort(int value) {
      Set("Port", value);
    }

    public void SetKey(string value) {
      Set("Key", value);
    }

    public void SetPassword(string value) {
      Set("Password", value);
    }

    public void SetRetries(int value) {
      Set("Retries", value);
    }

    public void SetFirewall(int type, string host, string user, string password) {
      SetProxySettings("Firewall", type, host, user, password);
    }

    public void SetProxy(int type, string host, string user, string password) {
      SetProxySettings("Proxy", type, host, user, password);
    }

    public void SetLogger(ITraceLogger value) {
      logger = value;
    }

    private void SetProxySettings(string prefix, int type, string host, string user, string password) {
      Set(prefix + "Type", type);
      Set(prefix + "Host", host);
      Set(prefix + "User", user);
      Set(prefix + "Password", password);
    }

    private void Set(string name, object value) {
      settings[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private int GetInt(string name, int fallback) {
      string value = Config(name);
      return string.IsNullOrEmpty(value) ? fallback : int.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Opens the connection unless it is open, trying once more for each retry; a failure
    /// becomes a MessengerException.
    /// </summary>
    private void Connect() {
      if (client != null) {
        return;
      }
      string host = Config("HostName");
      int port = GetInt("Port", 3306);
      if (logger != null) {
        logger.Log(2, "SocketStream", "Connecting to " + host + ":" + port);
      }
      for (int attempt = 0; ; attempt++) {
        TcpClient candidate = new TcpClient();
        try {
          if (!string.IsNullOrEmpty(Config("LocalAddress"))) {
            candidate.Client.Bind(new IPEndPoint(IPAddress.Parse(Config("LocalAddress")), 0));
          }
          candidate.ReceiveBufferSize = GetInt("BufferSize", candidate.ReceiveBufferSize);
          IAsyncResult pending = candidate.BeginConnect(host, port, null, null);
          // A timeout of zero or less sets no deadline, as in MySqlMessenger.ReceivePackets.
          int seconds = GetInt("ConnectTimeout", GetTimeout());
          if (seconds > 0 && !pending.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(seconds))) {
            throw new SocketException((int)SocketError.TimedOut);
          }
          candidate.EndConnect(pending);
          client = candidate;
          stream = client.GetStream();
          readBuffer = new byte[client.ReceiveBufferSize];
          return;
        }
        catch (SocketException ex) {
          candidate.Close();
          if (attempt >= GetInt("Retries", 0)) {
            throw ErrorFactory.Create("Connecting", ex.Message);
          }
        }
      }
    }
  }
}
