/*
 * Builds the command strings for this device and reads the card presence reply. Each builder
 * passes a payload to Tlp224.CreatePacket, and CardPresenceResult unpacks the reply with
 * Tlp224.ParsePacket.
 */
using System;
using System.Collections.Generic;
using NLog;

namespace RALDATIA.CardCollector.MDCL01
{
    public static class Mdcl01Operation
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static string CardPresence()
        {
            return Tlp224.CreatePacket(new[] { (byte)0x24, (byte)0x03 });
        }

        /// <summary>
        /// A false return is "no card" only when error is empty; parse failures, a payload that is
        /// not two bytes long, or an unknown second byte return false with error set.
        /// </summary>
        public static bool CardPresenceResult(string data, out string error)
        {
            byte[] array;

            try
            {
              array =  Tlp224.ParsePacket(data, out error);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error parsing packet");
                error = "Parse exception: " + e.Message;
                return false;
            }

            if (!string.IsNullOrEmpty(error))
            {
                return false;
            }

            if (array.Length != 2)
            {
                error = "Packet data length is equal 2.";
                return false;
            }

            // For example, payload {x, 0x00} gives false with no error, {x, 0x04} gives true, and
            // {x, 0x07} gives "Wrong result.".
            if (array[1] == 0)
            {
                return false;
            }

            if (array[1] == 0x04)
            {
                return true;
            }

            error = "Wrong result.";
            return false;
        }

        /// <summary>
        /// InsertCard(0) sends payload {0x92, 0x01, 0x00, 0x00}; a null timeout leaves out the
        /// fourth byte.
        /// </summary>
        public static string InsertCard(byte? timeout)
        {
            var list = new List<byte> { 0x92, 0x01, 0x00 };

            if (timeout != null)
            {
                list.Add(timeout.Value);
            }

            return Tlp224.CreatePacket(list.ToArray());
        }

        public static string EjectCard(bool front)
        {
            // The third byte is 0x01 for front and 0x02 otherwise.
            return Tlp224.CreatePacket(new[] { (byte)0x92, (byte)0x02, (byte)(front ? 0x01 : 0x02) });
        }

        public static string RepositionCard()
        {
            return Tlp224.CreatePacket(new[] { (byte)0x92, (byte)0x03 });
        }
    }
}
