using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Calrefen.ID
{
    /// <summary>
    /// Result checking and the managed forms of the native property calls.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Success gives false; one of the tolerated codes gives true; any other code throws an
        /// IDException with the library's last error message.
        /// </summary>
        public static bool Assert(Result result, params Result[] tolerated)
        {
            if (result == Result.Success)
            {
                return false;
            }
            if (tolerated.Contains(result))
            {
                return true;
            }
            throw new IDException(result, LastErrorMessage() ?? result.ToString());
        }

        public static void Assert(bool condition, Result result, string message)
        {
            if (!condition)
            {
                throw new IDException(result, message);
            }
        }

        private static string LastErrorMessage()
        {
            int size = 0;
            if (IDNativeGenerated.IDGetLastErrorMessageSize(ref size) != Result.Success || size <= 0)
            {
                return null;
            }
            StringBuilder message = new StringBuilder(size);
            return IDNativeGenerated.IDGetLastErrorMessage(message, size) == Result.Success ? message.ToString() : null;
        }

        public static bool IDObjectHasProperty(IntPtr handle, string key)
        {
            ItemType type = ItemType.None;
            int count = 0;
            return !Assert(IDNativeGenerated.IDObjectGetPropertyInfo(handle, key, ref type, ref count), Result.KeyNotFound);
        }

        public static string IDObjectGetKeyEx(IntPtr handle, int index)
        {
            IntPtr key = IntPtr.Zero;
            int size = 0;
            Assert(IDNativeGenerated.IDObjectGetKeyPtr(handle, index, ref key, ref size));
            return Marshal.PtrToStringUni(key, size);
        }

        public static string IDObjectGetIndexedStringEx(IntPtr handle, int index)
        {
            IntPtr value = IntPtr.Zero;
            int size = 0;
            if (Assert(IDNativeGenerated.IDObjectGetIndexedStringPtr(handle, index, ref value, ref size), Result.KeyNotFound))
            {
                return null;
            }
            return Marshal.PtrToStringUni(value, size);
        }

        public static void IDObjectSetIndexedEx(IntPtr handle, int index, string value)
        {
            Assert(IDNativeGenerated.IDObjectSetIndexedString(handle, index, value, value?.Length ?? 0));
        }

        public static string IDObjectGetPropertyStringEx(IntPtr handle, string key)
        {
            int size = 0;
            if (Assert(IDNativeGenerated.IDObjectGetPropertyStringSize(handle, key, ref size), Result.KeyNotFound))
            {
                return null;
            }
            StringBuilder value = new StringBuilder(size + 1);
            Assert(IDNativeGenerated.IDObjectGetPropertyString(handle, key, value, size + 1));
            return value.ToString();
        }

        public static string IDObjectGetPropertyJsonEx(IntPtr handle, string key)
        {
            int size = 0;
            if (Assert(IDNativeGenerated.IDObjectGetPropertyJsonSize(handle, key, ref size), Result.KeyNotFound))
            {
                return null;
            }
            StringBuilder value = new StringBuilder(size + 1);
            Assert(IDNativeGenerated.IDObjectGetPropertyJson(handle, key, value, size + 1));
            return value.ToString();
        }

        public static byte[] IDObjectGetPropertyBLOBEx(IntPtr handle, string key)
        {
            int size = 0;
            if (Assert(IDNativeGenerated.IDObjectGetPropertyBLOBSize(handle, key, ref size), Result.KeyNotFound))
            {
                return null;
            }
            byte[] value = new byte[size];
            Assert(IDNativeGenerated.IDObjectGetPropertyBLOB(handle, key, value, size));
            return value;
        }

        public static int? IDObjectGetPropertyIntEx(IntPtr handle, string key)
        {
            int value = 0;
            return Assert(IDNativeGenerated.IDObjectGetPropertyInt(handle, key, ref value), Result.KeyNotFound) ? null : value;
        }

        public static int IDObjectGetPropertyIntEx(IntPtr handle, string key, int defaultvalue)
        {
            return IDObjectGetPropertyIntEx(handle, key) ?? defaultvalue;
        }

        public static double? IDObjectGetPropertyDoubleEx(IntPtr handle, string key)
        {
            double value = 0;
            return Assert(IDNativeGenerated.IDObjectGetPropertyDouble(handle, key, ref value), Result.KeyNotFound) ? null : value;
        }

        public static double IDObjectGetPropertyDoubleEx(IntPtr handle, string key, double defaultvalue)
        {
            return IDObjectGetPropertyDoubleEx(handle, key) ?? defaultvalue;
        }

        public static bool? IDObjectGetPropertyBoolEx(IntPtr handle, string key)
        {
            int value = 0;
            return Assert(IDNativeGenerated.IDObjectGetPropertyBool(handle, key, ref value), Result.KeyNotFound) ? null : value != 0;
        }

        public static bool IDObjectGetPropertyBoolEx(IntPtr handle, string key, bool defaultvalue)
        {
            return IDObjectGetPropertyBoolEx(handle, key) ?? defaultvalue;
        }

        public static void IDObjectSetPropertyEx(IntPtr handle, string key, string value)
        {
            Assert(IDNativeGenerated.IDObjectSetPropertyString(handle, key, value, value?.Length ?? 0));
        }

        public static void IDObjectSetPropertyEx(IntPtr handle, string key, byte[] value)
        {
            Assert(IDNativeGenerated.IDObjectSetPropertyBLOB(handle, key, value, value?.Length ?? 0));
        }

        public static void IDObjectSetPropertyEx(IntPtr handle, string key, int value)
        {
            Assert(IDNativeGenerated.IDObjectSetPropertyInt(handle, key, value));
        }

        public static void IDObjectSetPropertyEx(IntPtr handle, string key, bool value)
        {
            Assert(IDNativeGenerated.IDObjectSetPropertyBool(handle, key, value ? 1 : 0));
        }

        public static void IDObjectSetPropertyEx(IntPtr handle, string key, double value)
        {
            Assert(IDNativeGenerated.IDObjectSetPropertyDouble(handle, key, value));
        }

        public static void IDObjectSetPropertyJsonEx(IntPtr handle, string key, string json)
        {
            Assert(IDNativeGenerated.IDObjectSetPropertyJson(handle, key, json, json?.Length ?? 0));
        }

        public static string IDGetLicenseInfoEx()
        {
            int size = 0;
            Assert(IDNativeGenerated.IDGetLicenseInfoSize(ref size));
            StringBuilder info = new StringBuilder(size + 1);
            Assert(IDNativeGenerated.IDGetLicenseInfo(info, size + 1));
            return info.ToString();
        }

        /// <summary>
        /// Null when the document holds no such image.
        /// </summary>
        public static Image IDDocumentImageGetEx(IntPtr docHandle, string item, LightSource light)
        {
            using (ImageData image = new ImageData())
            {
                if (Assert(IDNativeGenerated.IDDocumentImageGet(docHandle, item, light, image.Handle), Result.KeyNotFound, Result.ResultNotAvailable))
                {
                    return null;
                }
                return image.GetImage();
            }
        }

        public static Image IDDocumentImageGetEx(IntPtr docHandle, IntPtr item, LightSource light)
        {
            using (ImageData image = new ImageData())
            {
                if (Assert(IDNativeGenerated.IDDocumentImageGetEx(docHandle, item, light, image.Handle), Result.KeyNotFound, Result.ResultNotAvailable))
                {
                    return null;
                }
                return image.GetImage();
            }
        }
    }
}
