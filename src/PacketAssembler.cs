/*
 * Cuts bytes from the socket into whole MySQL protocol packets. Each packet starts with a 3-byte
 * little-endian payload length and one more header byte, so its full size is payload + 4.
 * Completed packets go into a list, and a trailing partial one stays in buffer, with its size in
 * expectedLength once known, until the next Append. IsComplete tells whether a pending length is
 * still unmet, DrainTo hands finished packets to a PacketQueue, and Reset drops everything.
 */
namespace App.SqlBuilders {
  internal sealed class PacketAssembler {
    /// <summary>
    /// Static, so Append and IsComplete of every assembler instance serialize on the same lock.
    /// </summary>
    private static object syncLock = new object();
    private ChunkList<byte[]> packets;
    private ByteStream buffer;
    private int expectedLength;


    public PacketAssembler() {
      this.packets = null;
      buffer = new ByteStream();
      expectedLength = -1;
    }

    public void Append(byte[] data) {
      int offset, remaining, length, low, middle, high;
      lock (syncLock) {
        if (this.packets == null) {
          this.packets = new ChunkList<byte[]>();
        }
        // When a partial packet is held, the data scanned below comes from buffer.ToArray() after
        // buffer.Write(data), and buffer restarts; an IOException there is rethrown as
        // ProtocolException.
        if (buffer.Length > 0) {
          try {
            buffer.Write(data);
          }
          catch (System.IO.IOException ex) {
            throw new ProtocolException(ex.Message);
          }
          data = buffer.ToArray();
          buffer = new ByteStream();
        }
        for (offset = 0; offset < data.Length; ) {
          remaining = data.Length - offset;
          length = expectedLength;
          // A new length is parsed only when no length is pending and at least 3 bytes remain.
          // Example: header bytes 0x05 0x00 0x00 give 5 + 3 + 1 = 9 bytes for the whole packet.
          // With fewer than 3 bytes left, length stays -1 and the bytes are kept for the next
          // call.
          if (length == -1 && remaining >= 3) {
            low = 255 & data[offset];
            middle = 255 & data[offset + 1];
            high = 255 & data[offset + 2];
            length = ((high << 16) | (middle << 8) | low) + 3 + 1;
          }
          if (length == -1) {
            buffer.Write(data, offset, remaining);
            break;
          }
          // If the whole packet fits, it is queued and the scan continues at the next header;
          // otherwise the rest is kept and expectedLength records the full size still awaited.
          if (length <= remaining) {
            buffer.Write(data, offset, length);
            offset += length;
            this.packets.Add(buffer.ToArray());
            expectedLength = -1;
            buffer = new ByteStream();
          }
          else
          {
            expectedLength = length;
            buffer.Write(data, offset, remaining);
            break;
          }
        }
      }
    }


    /// <summary>
    /// False before the first Append or after Reset, and true when no length is pending. While a
    /// length is pending it is true only once buffer.Length equals it, and a Length above it throws.
    /// </summary>
    public bool IsComplete() {
      lock (syncLock) {
        if (this.packets != null) {
          if (expectedLength == -1) {
            return true;
          }
          if (buffer.Length < expectedLength) {
            return false;
          }
          if (buffer.Length == expectedLength) {
            return true;
          }
          throw ErrorFactory.Create("readyException", "Invalid packet size.");
        }
        return false;
      }
    }

    /// <summary>
    /// Hands packets to queue in arrival order and then clears the list, so each packet is handed
    /// out once.
    /// </summary>
    public void DrainTo(PacketQueue queue) {
      if (this.packets != null) {
        for (int index = 0; index < this.packets.Count; index++) {
          queue.Enqueue(this.packets[index]);
        }
        this.packets.Clear();
      }
    }

    /// <summary>
    /// Setting packets to null makes IsComplete return false until Append runs again.
    /// </summary>
    public void Reset() {
      this.packets = null;
      buffer = new ByteStream();
      expectedLength = -1;
    }
  }
}
