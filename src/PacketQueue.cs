/*
 * First-in, first-out holder for received packets that can refill itself from its MySqlMessenger
 * when empty.
 */
using System.Collections.Generic;

namespace App.SqlBuilders {
  internal class PacketQueue {
    private MySqlMessenger messenger;
    private LinkedList<byte[]> packets;


    public PacketQueue() {
      packets = new LinkedList<byte[]>();
    }

    internal PacketQueue(MySqlMessenger owner) {
      messenger = owner;
      packets = new LinkedList<byte[]>();
    }

    public void Enqueue(byte[] packet) {
      packets.AddLast(packet);
    }

    public byte[] Read(bool receive) {
      return ReadPacket(receive, false);
    }

    /// <summary>
    /// Returns the head packet, removing it unless peek is true. When empty with receive true, it
    /// adopts the packet list of the queue returned by messenger.ReceivePackets and retries with
    /// receive false, so a call triggers at most one receive and returns null if nothing arrived.
    /// Only the internal constructor sets messenger.
    /// </summary>
    public byte[] ReadPacket(bool receive,
                             bool peek) {
      if (packets.Count > 0) {
        byte[] first = packets.First.Value;
        if (!peek) {
          packets.RemoveFirst();
        }
        return first;
      }
      else if (receive) {
        PacketQueue received = messenger.ReceivePackets();
        packets = received.packets;
        return ReadPacket(false, peek);
      }
      return null;
    }

    /// <summary>
    /// Returns the live list, so changes made through it affect this queue.
    /// </summary>
    public LinkedList<byte[]> GetPackets() {
      return packets;
    }
  }
}
