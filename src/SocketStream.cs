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

    public void B(MySqlMessenger messenger) {
      receiver = messenger;
    }

    /// <summary>
    /// Connects when needed, then hands what has arrived to the messenger, or waits briefly
    /// when nothing has.
    /// </summary>
    public void C() {
      Connect();
      if (!client.Client.Poll(50000, SelectMode.SelectRead)) {
        return;
      }
      int count = stream.Read(readBuffer, 0, readBuffer.Length);
      if (count == 0) {
        throw ErrorFactory.J("Receiving", "The connection was closed by the server.");
      }
      byte[] data = new byte[count];
      Array.Copy(readBuffer, data, count);
      receiver.ProcessPayload(data);
    }

    /// <summary>
    /// Called by the messenger after each batch; each batch is its own array, so nothing is
    /// released here.
    /// </summary>
    public void o() {
    }

    /// <summary>
    /// Writes data, or holds it in buffered mode unless every write is flushed.
    /// </summary>
    public void l(byte[] data) {
      held.Write(data, 0, data.Length);
      if (!buffered || flushOnWrite) {
        l();
      }
    }

    /// <summary>
    /// Sends what is held.
    /// </summary>
    public void l() {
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

    public void E(bool value) {
      buffered = value;
    }

    public void iJ(bool value) {
      flushOnWrite = value;
    }

    /// <summary>
    /// Sends what is held, now that each write goes out at once.
    /// </summary>
    public void g() {
      l();
    }

    /// <summary>
    /// Sends what is held before writes start to be held.
    /// </summary>
    public void x() {
      l();
    }

    /// <summary>
    /// The "Timeout" setting in seconds, 30 when it is not set.
    /// </summary>
    public int J() {
      return GetInt("Timeout", 30);
    }

    public void w(int seconds) {
      Set("Timeout", seconds);
    }

    public int q() {
      return lastSent;
    }

    /// <summary>
    /// "name=value" sets an option and returns null; a plain name returns that setting, or null.
    /// </summary>
    public string C(string text) {
      int equals = text.IndexOf('=');
      if (equals >= 0) {
        settings[text.Substring(0, equals).Trim()] = text.Substring(equals + 1).Trim();
        return null;
      }
      string value;
      settings.TryGetValue(text, out value);
      return value;
    }

    public void i(string value) {
      Set("HostName", value);
    }

    public void m(int value) {
      Set("ConnectTimeout", value);
    }

    public void D(string value) {
      Set("LocalAddress", value);
    }

    public void J(string value) {
      Set("Certificate", value);
    }

    public void U(string value) {
      Set("KeyStore", value);
    }

    public void r(string value) {
      C(value);
    }

    public void g(string value) {
      Set("Value", value);
    }

    public void it(string value) {
      Set("SocketFile", value);
    }

    public void iQ(int value) {
      Set("BufferSize", value);
    }

    public void p(string value) {
      Set("Node", value);
    }

    public void z(string value) {
      Set("Address", value);
    }

    public void iE(int value) {
      Set("Port", value);
    }

    public void ii(string value) {
      Set("Key", value);
    }

    public void im(string value) {
      Set("Password", value);
    }

    public void iD(int value) {
      Set("Retries", value);
    }

    public void E(int type, string host, string user, string password) {
      SetProxy("Firewall", type, host, user, password);
    }

    public void i(int type, string host, string user, string password) {
      SetProxy("Proxy", type, host, user, password);
    }

    public void S(ITraceLogger value) {
      logger = value;
    }

    private void SetProxy(string prefix, int type, string host, string user, string password) {
      Set(prefix + "Type", type);
      Set(prefix + "Host", host);
      Set(prefix + "User", user);
      Set(prefix + "Password", password);
    }

    private void Set(string name, object value) {
      settings[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private int GetInt(string name, int fallback) {
      string value = C(name);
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
      string host = C("HostName");
      int port = GetInt("Port", 3306);
      if (logger != null) {
        logger.Log(2, "SocketStream", "Connecting to " + host + ":" + port);
      }
      for (int attempt = 0; ; attempt++) {
        TcpClient candidate = new TcpClient();
        try {
          if (!string.IsNullOrEmpty(C("LocalAddress"))) {
            candidate.Client.Bind(new IPEndPoint(IPAddress.Parse(C("LocalAddress")), 0));
          }
          candidate.ReceiveBufferSize = GetInt("BufferSize", candidate.ReceiveBufferSize);
          IAsyncResult pending = candidate.BeginConnect(host, port, null, null);
          // A timeout of zero or less sets no deadline, as in MySqlMessenger.ReceivePackets.
          int seconds = GetInt("ConnectTimeout", J());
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
            throw ErrorFactory.J("Connecting", ex.Message);
          }
        }
      }
    }
  }
}
