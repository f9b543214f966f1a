/*
 * Thin static wrappers around framework calls for string casing, comparison and concatenation,
 * byte decoding, handle waits, stream flushing, pointer comparison, bit masks, reflection lookups,
 * the current thread and list insertion. Every method except ComputeMaskBits ignores its trailing
 * keyLow and keyHigh parameters and forwards straight to one framework member. Class-constrained
 * generic arguments are cast through object to string, so passing a non-string throws
 * InvalidCastException. ComputeMaskBits is a state loop driven by the two keys and by values read
 * from three shared tables. No state is kept between calls, and they need no particular order.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Security;

using Custom.PP54SM;
using Custom.PP54SM.CommunicationPorts;
using Custom.PP54SM.Communication;

namespace App.Logging
{
    internal sealed partial class SharedHelpers
    {
        [SecuritySafeCritical]
        internal static string ToUpperString<T>(T value, short keyLow, char keyHigh) where T : class
        {
            // A null value casts to a null string, so ToUpper throws NullReferenceException;
            // casing follows the current culture.
            return ((string) (object) value).ToUpper();
        }

        [SecuritySafeCritical]
        internal static bool AreStringsEqual<T0, T1>(T0 left, T1 right, int keyLow, int keyHigh) where T0 : class where T1 : class
        {
            // The string == operator compares by value, so two nulls are equal and a null never
            // equals a non-null string.
            return (string) (object) left == (string) (object) right;
        }

        [SecuritySafeCritical]
        internal static string DecodeBytes<T>(T encoding, byte[] bytes, int index, int count, int keyLow, short keyHigh) where T : Encoding
        {
            // GetString throws if index plus count runs past the end of bytes.
            return encoding.GetString(bytes, index, count);
        }

        [SecuritySafeCritical]
        internal static bool WaitWithTimeout<T>(T handle, TimeSpan timeout, int keyLow, char keyHigh) where T : WaitHandle
        {
            // Returns false when the timeout elapses before the handle is signalled.
            return handle.WaitOne(timeout);
        }

        [SecuritySafeCritical]
        internal static void FlushStream<T>(T stream, char keyLow, int keyHigh) where T : Stream
        {
            stream.Flush();
        }

        [SecuritySafeCritical]
        internal static bool AreHandlesDifferent(IntPtr first, IntPtr second, int keyLow, int keyHigh)
        {
            // Compares raw pointer values only, not what they point to.
            return first != second;
        }

        [SecuritySafeCritical]
        internal static string ConcatThreeStrings<T0, T1, T2>(T0 first, T1 second, T2 third, int keyLow, int keyHigh) where T0 : class where T1 : class where T2 : class
        {
            // string.Concat treats a null argument as empty.
            return string.Concat((string) (object) first, (string) (object) second, (string) (object) third);
        }

        /// <summary>
        /// The only exit is state 8; every other transition is read from StatusFlags, USBDevice and
        /// CybeNix tables, so changing those entries can make this loop run forever.
        /// </summary>
        [SecuritySafeCritical]
        internal static int ComputeMaskBits(int keyLow, int keyHigh)
        {
            byte[] statusBytes = StatusFlags.StatusBytes;
            int[] table = USBDevice.Table;
            int[] lookupTable = CybeNix.LookupTable;
            int result = 0;
            int attempt = 0;
            // State 0 falls to the default branch, which clears attempt and takes the next state
            // from the status table.
            int state = 0;

            while (true)
            {
                switch (state)
                {
                    case 1:
                    case 11:
                        result = IntPtr.Size;
                        state = 6;
                        break;
                    case 2:
                        result = 8;
                        state = 6;
                        break;
                    case 3:
                    case 6:
                        attempt++;
                        // States 3 and 6 count one more attempt before jumping to a state taken
                        // from the lookup table.
                        state = lookupTable[531] - 30010;
                        break;
                    case 4:
                        // The parameterless CreateMask returns 1, the first mask.
                        result = BitVector32.CreateMask();
                        state = table[61] - 29114;
                        break;
                    case 7:
                    case 9:
                        state = 10;
                        break;
                    case 8:
                        return result;
                    case 10:
                        // Subtraction binds tighter than XOR; with keyLow 2 and keyHigh 4, 2^4 is
                        // 6, minus 6 is 0, and with attempt 0 case 0 moves to state 1, which
                        // stores IntPtr.Size.
                        switch ((keyHigh ^ keyLow) - 6 ^ attempt)
                        {
                            case 0: state = 1; break;
                            case 1: state = statusBytes[328] - 73; break;
                            default: state = table[38] - 27342; break;
                        }
                        break;
                    case 12:
                        state = 6;
                        break;
                    default:
                        attempt = 0;
                        state = statusBytes[66];
                        break;
                }
            }
        }

        [SecuritySafeCritical]
        internal static int CreateBitMask(int previous, short keyLow, int keyHigh)
        {
            // Returns previous shifted left one bit, so 1 gives 2; it throws once previous is
            // already the highest bit.
            return BitVector32.CreateMask(previous);
        }

        [SecuritySafeCritical]
        internal static Type[] GetAssemblyTypes<T>(T assembly, short keyLow, short keyHigh) where T : Assembly
        {
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded.
            return assembly.GetTypes();
        }

        [SecuritySafeCritical]
        internal static Assembly GetTypeAssembly<T>(T type, short keyLow, int keyHigh) where T : Type
        {
            return type.Assembly;
        }

        [SecuritySafeCritical]
        internal static Thread GetCurrentThread(short keyLow, char keyHigh)
        {
            return Thread.CurrentThread;
        }

        [SecuritySafeCritical]
        internal static int AddToList<T0, T1>(T0 list, T1 item, short keyLow, int keyHigh) where T0 : ArrayList
        {
            // Returns the index the item was stored at; a value-type item is boxed.
            return list.Add((object) item);
        }
    }
}
