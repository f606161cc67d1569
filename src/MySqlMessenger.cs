/*
 * Sends bytes through a SocketStream and collects the reply as packets. Incoming data reaches
 * ProcessIncomingData, directly or through ProcessPayload, which feeds the PacketAssembler and
 * sets state to 1 when the reply is complete or 3 on a MessengerException. ReceivePackets sets
 * state 2 and calls socket.Receive() in a loop until the state changes or a deadline passes. It then
 * drains the assembler into a new PacketQueue and returns state to 0, or throws the kept
 * exception on state 3. SendData resets the assembler and the state, writes, and can wait
 * through ReceivePackets.
 */
namespace App.SqlBuilders {
  internal sealed class MySqlMessenger : MessengerBase {
    /// <summary>
    /// Static and shared by all messengers; keeps appending incoming data and draining the
    /// assembler from interleaving.
    /// </summary>
    private static object syncLock = new object();
    /// <summary>
    /// Used as 0 after a drain, 2 while waiting, 1 when the reply is complete and 3 when assembly
    /// failed, as set and tested by ReceivePackets and ProcessIncomingData.
    /// </summary>
    private int state;
    private PacketAssembler assembler;
    private PacketQueue lastPackets;
    private ITraceLogger logger;
    private MessengerException error;
    private string wildcard;
    private SocketStream socket;
    /// <summary>
    /// Kept so SetFlushOnWrite knows whether to make the extra socket call.
    /// </summary>
    private bool buffered;


    public MySqlMessenger(string host,
                          int port) {
      socket = new SocketStream(host, port);
      socket.SetReceiver(this);
      assembler = new PacketAssembler();
      lastPackets = null;
      wildcard = "*";
      socket.Config("SSLEnabledProtocols=4032");
    }

    public void SetBuffered(bool value) {
      buffered = value;
      socket.SetBuffered(value);
      socket.SetReceiver(this);
    }

    public void SetHostName(string value) {
      socket.SetHostName(value);
    }

    public void SetConnectTimeout(int value) {
      socket.SetConnectTimeout(value);
    }

    public void SetLocalAddress(string value) {
      socket.SetLocalAddress(value);
    }

    public void SetCertificate(string value) {
      socket.SetCertificate(value);
    }

    public void SetKeyStore(string value) {
      socket.SetKeyStore(value);
    }

    public void SetProxy(int type,
                         string host,
                         string user,
                         string password) {
      socket.SetProxy(type, host, user, password);
    }

    public void SetOption(string value) {
      socket.Config(value);
    }

    public void SetLogger(ITraceLogger value) {
      logger = value;
      socket.SetLogger(value);
    }

    /// <summary>
    /// Appends under syncLock; an incomplete reply leaves state unchanged, so a waiting
    /// ReceivePackets keeps looping. socket.ReleaseBatch() runs in finally after success, an incomplete reply
    /// or a caught MessengerException alike, and other exceptions propagate after it.
    /// </summary>
    public void ProcessIncomingData(byte[] data, bool isLast) {
      if (logger != null) {
        logger.Log(2, "MySqlMessenger", "DataIn");
        logger.Log(3, "MySqlMessenger", "Length: " + (data == null ? 0 : data.Length));
      }
      lock (syncLock) {
        try {
          try {
            if (logger != null) {
              logger.LogData(100, "MySqlMessenger.FireDataIn", data, -1);
            }
            assembler.Append(data);
            if (assembler.IsComplete()) {
              state = 1;
            }
            else
            {
              if (logger != null) {
                logger.Log(100, "MySqlMessenger.FireDataIn", "Waiting for more");
              }
            }
          }
          catch (MessengerException ex) {
            // State 3 ends the wait loop in ReceivePackets, which then throws ex.
            error = ex;
            state = 3;
            if (logger != null) {
              logger.Log(0, "Error: MySqlMessenger.FireDataIn", ex.Message);
            }
          }
        }
        finally {
          socket.ReleaseBatch();
        }
      }
    }

    public PacketQueue ReceivePackets() {
      if (logger != null) {
        logger.Log(3, "MySqlMessenger", "Receive Timeout: " + socket.GetTimeout());
      }
      // If the reply was already complete before this call (state 1), the wait is skipped.
      if (state != 1) {
        state = 2;
        ReceiveTimer deadline = null;
        // A timeout of zero or less sets no deadline, so the loop waits until data or an error
        // changes state. Otherwise the deadline is built from ReceiveTimer.Now() and
        // AddSeconds(timeoutValue), and the loop throws once CompareTo against the current time is negative.
        int timeoutValue = socket.GetTimeout();
        if (timeoutValue > 0) {
          deadline = ReceiveTimer.Now();
          deadline.AddSeconds(timeoutValue);
        }
        while (state == 2) {
          if (deadline != null) {
            if (deadline.CompareTo(ReceiveTimer.Now()) < 0) {
              throw ErrorFactory.Create("Receiving", "The operation is timeout.");
            }
          }
          socket.Receive();
        }
      }
      if (state == 3) {
        throw error;
      }
      // A fresh queue is made on every call, so GetLastPackets reflects the latest call.
      lastPackets = new PacketQueue(this);
      if (state == 1) {
        if (logger != null) {
          logger.Log(3, "MySqlMessenger", "Receive Begin.");
        }
        lock (syncLock) {
          assembler.DrainTo(lastPackets);
          if (logger != null && logger.GetLevel() >= 3) {
            foreach (byte[] packet in lastPackets.GetPackets()) {
              logger.LogData(3, "MySqlMessenger", packet, -1);
            }
          }
          // Reset inside the lock, so data appended after this drain counts toward a new reply.
          state = 0;
        }
        if (logger != null) {
          logger.Log(3, "MySqlMessenger", "Receive End.");
        }
      }
      return lastPackets;
    }

    public PacketQueue SendData(byte[] data,
                                bool waitForReply) {
      // Discards partial or undelivered packets from an earlier exchange before writing, so they
      // cannot mix into this reply, and makes ReceivePackets wait for it.
      assembler.Reset();
      state = 0;
      if (logger != null) {
        logger.Log(3, "MySqlMessenger", "Send Begin.");
        logger.Log(3, "MySqlMessenger", "Send Data Length: " + data.Length);
        logger.LogData(3, "MySqlMessenger", data, -1);
      }
      if (logger != null) {
        logger.Log(3, "MySqlMessenger", "Send Timeout: " + this.GetSocketTimeout());
      }
      WriteSocket(data);
      if (logger != null) {
        logger.Log(3, "MySqlMessenger", "Sent Length: " + this.GetSentLength());
      }
      // Without waiting, null is returned and the reply is left for a later ReceivePackets call.
      if (waitForReply) {
        if (logger != null) {
          logger.Log(3, "MySqlMessenger", "Sent Wait Single Reply.");
        }
        return ReceivePackets();
      }
      else
      {
        if (logger != null) {
          logger.Log(3, "MySqlMessenger", "Send End.");
        }
        return null;
      }
    }

    public PacketQueue GetLastPackets() {
      return this.lastPackets;
    }

    public string GetSocketSetting(string name) {
      return socket.Config(name);
    }

    public void SetSocketValue(string value) {
      socket.SetValue(value);
    }

    public void SetSocketFile(string value) {
      socket.SetSocketFile(value);
    }

    public void SetSocketBuffer(int value) {
      socket.SetBufferSize(value);
    }

    public void SetSocketTimeout(int value) {
      socket.SetTimeout(value);
    }

    public void SetSocketNode(string value) {
      socket.SetNode(value);
    }

    public void SetSocketAddress(string value) {
      socket.SetAddress(value);
    }

    public void SetSocketPort(int value) {
      socket.SetPort(value);
    }

    public void SetSocketKey(string value) {
      socket.SetKey(value);
    }

    public void SetSocketPassword(string value) {
      socket.SetPassword(value);
    }

    public void SetSocketRetries(int value) {
      socket.SetRetries(value);
    }

    public void ConfigureSocket(int type, string host, string user, string password) {
      socket.SetFirewall(type, host, user, password);
    }

    /// <summary>
    /// The branches mirror each other: enabling calls SetFlushOnWrite before Flush, disabling
    /// calls Flush before it, and Flush runs only in buffered mode.
    /// </summary>
    public void SetFlushOnWrite(bool enabled) {
      if (enabled) {
        socket.SetFlushOnWrite(enabled);
        if (buffered) {
          socket.Flush();
        }
      }
      else
      {
        if (buffered) {
          socket.Flush();
        }
        socket.SetFlushOnWrite(enabled);
      }
    }

    public void Flush() {
      socket.Flush();
    }

    public int GetSocketTimeout() {
      return socket.GetTimeout();
    }

    public void WriteSocket(byte[] data) {
      socket.Write(data);
    }

    public int GetSentLength() {
      return socket.GetSentLength();
    }

    /// <summary>
    /// Always returns true; exceptions other than MessengerException still propagate from
    /// ProcessIncomingData.
    /// </summary>
    public bool ProcessPayload(byte[] data) {
      ProcessIncomingData(data, true);
      return true;
    }
  }
}
