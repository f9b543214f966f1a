/*
 * Frames and unframes TLP224 packets as lowercase hex text. A packet is 0x60, the payload length,
 * the payload, then an XOR checksum; an ETX character ends the string. ParsePacket reverses this
 * and returns only the payload.
 */
using System;
using System.Linq;
using System.Text;

namespace RALDATIA.CardCollector.MDCL01
{
  public static   class Tlp224
  {

      public static string CreatePacket(byte[] data)
      {
          byte[] packet =new byte[data.Length + 3];

          packet[0] = 0x60;
          packet[1] = (byte)data.Length;

          Array.Copy(data, 0, packet, 2, data.Length);
          // The last slot is still zero here, so XOR over the whole array equals XOR over the
          // bytes before it. For {0x24, 0x03}: 0x60^0x02^0x24^0x03 = 0x45, giving "6002240345"
          // plus ETX.
          packet[^1] = CalcCrc(packet);

          var sb = new StringBuilder(packet.Length * 2);

          foreach (var t in  packet)
          {
              sb.Append($"{t:x2}");
          }

          sb.Append((char) 3);       //Add ETX - ascii 3
          return sb.ToString();
      }

      /// <summary>
      /// Get packet without CRC.
      /// </summary>
      public static byte[] ParsePacket(string data, out string error)
      {
          error = string.Empty;
          // Reads whole hex pairs only, so with an odd length the final character is ignored.
          byte[] packet = new byte[data.Length / 2];

          for (int i = 0; i < data.Length / 2; i++)
          {
              string part = data.Substring(i * 2, 2);

              if (!part.All(Uri.IsHexDigit))
              {
                  error = "Data part '" + part + "' is not numeric.";
                  return Array.Empty<byte>();
              }

              packet[i] = byte.Parse(part, System.Globalization.NumberStyles.AllowHexSpecifier);
          }

          // Three bytes is the bare frame of header, length and checksum with an empty payload.
          if (packet.Length < 3)
          {
              error = $"Packet is too short (min size 3). Size: {packet.Length}.";
              return Array.Empty<byte>();
          }

          var crcCheckArray = new byte[packet.Length - 1];
          Array.Copy(packet, crcCheckArray, packet.Length - 1);
          byte crc = CalcCrc(crcCheckArray);

          if (packet[^1] != crc)
          {
              error = "Crc error.";
              return Array.Empty<byte>();
          }

          if (packet[0] != 0x60)
          {
              error = "First byte is not <ACK>.";
              return Array.Empty<byte>();
          }

          // The length byte must equal the payload size, the total minus header, length and
          // checksum bytes.
          if (packet[1] != packet.Length - 3)
          {
              error = "Packet length error.";
              return Array.Empty<byte>();
          }

          var returnArray = new byte[packet.Length - 3];
          Array.Copy(packet, 2, returnArray, 0, packet.Length - 3);
          return returnArray;
      }

      /// <summary>
      /// A plain XOR of all bytes; an empty array gives 0x00.
      /// </summary>
      private static byte CalcCrc(byte[] data)
      {
          byte crc = 0x00;

          foreach (var t in data)
          {
              crc = (byte) (crc ^ t);
          }

          return crc;
      }
  }
}
