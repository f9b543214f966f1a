/*
 * Wraps the native Decoder_ entry points of ChameleonNative in a managed class. Static methods
 * call into native code with no device id. Instance methods target the DeviceID given at
 * construction: they pass it to the native call themselves, or route one-string calls through a
 * ChameleonBase helper. Every method converts the returned integer to CuResult and throws
 * ChameleonException on anything but Success; DecodeLastImage is the one exception. Output values
 * are read from pointer wrappers into managed objects only after the call succeeds.
 */
using Custom.ChameleonCSharpWrapperE.Internal;
using Custom.ChameleonCSharpWrapperE.Internal.Log;
using static Custom.ChameleonCSharpWrapperE.Internal.TypeUtils;
using Custom.ChameleonCSharpWrapperE.Native;
using System;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Static members act on decoder-wide settings and hold no state. An instance is bound to one
    /// device id fixed at construction, and each of its calls works on that device.
    /// </summary>
    public class ChameleonDecoder
    {
        /// <summary>
        /// The setter is private and only the constructor assigns it, so an instance never changes
        /// device. The value goes as the first argument to ResetCards, DeviceParam_get,
        /// DeviceParam_set and both native calls in DecodeLastImage.
        /// </summary>
        public uint DeviceID { get; private set; }

        #region Generation Base

        /// <summary>
        /// Built in the constructor from the same id as DeviceID. AddCardFromFile,
        /// AddCardFromBuffer, LoadCardsFromPath and DeviceParam_load give it their native function
        /// and string through NativeSetString rather than marshalling the string themselves.
        /// </summary>
        ChameleonBase chbase = null;

        #endregion Generation Base

        /// <summary>
        /// Stores the id and builds the helper without calling native code or checking the value,
        /// so any uint is accepted here. An unusable id shows up only as a failing CuResult on a
        /// later call.
        /// </summary>
        public ChameleonDecoder(uint deviceId)
        {
            this.DeviceID = deviceId;

            #region Generation Base

            chbase = new ChameleonBase(deviceId);

            #endregion Generation Base
        }

        /// <summary>
        /// Static, so it applies without any device id. On a failing code it logs the result at
        /// error verbosity and throws ChameleonException with that code; on Success it logs at info
        /// verbosity and returns nothing.
        /// </summary>
        public static void SetAssetsPath(string assetPath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<assetPath>:{assetPath}");
            // The managed string cannot be handed to native code directly, so it is wrapped and
            // its DataPtr is passed instead.
            var assetPathPtr = new StringPointer(assetPath);

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_SetAssetsPath(assetPathPtr.DataPtr);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Returns a tuple of the requested name and the value the native side wrote. For example,
        /// if paramName is "X" and native code stores 5, the result is ("X", 5). A failing code
        /// throws before the value is read, so no tuple is built from an unwritten slot.
        /// </summary>
        public static Tuple<string, int> GeneralParam_get(string paramName)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<paramName>:{paramName}");
            // The output slot starts at zero; the native call writes the parameter's value into
            // the memory behind DataPtr.
            var valuePtr = new TPointer<Int32>((Int32)new Int32());
            var paramNamePtr = new StringPointer(paramName);

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_GeneralParam_get(paramNamePtr.DataPtr, valuePtr.DataPtr);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                throw new ChameleonException(ccresult);
            }

            var ret0 = new Tuple<string, int>(paramName, valuePtr.AsManaged());

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{ret0}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return ret0;
        }

        /// <summary>
        /// The value goes by value rather than through a pointer, so only the name needs a string
        /// wrapper. Success is signalled only by the absence of an exception.
        /// </summary>
        public static void GeneralParam_set(string paramName, int value)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<paramName>:{paramName}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<value>:{value}");
            var paramNamePtr = new StringPointer(paramName);

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_GeneralParam_set(paramNamePtr.DataPtr, value);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Only the path string crosses to native code; what the file holds is read on the native
        /// side.
        /// </summary>
        public static void GeneralParam_load(string filePath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<filePath>:{filePath}");
            var filePathPtr = new StringPointer(filePath);

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_GeneralParam_load(filePathPtr.DataPtr);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Takes a decoding result as a string plus a field id, and returns the field's position as
        /// a DecoderFieldPosition. The native side fills a struct; it is converted to the managed
        /// type only after Success.
        /// </summary>
        public static DecoderFieldPosition ExtractFieldPosition(string decodingResult, string fieldID)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<decodingResult>:{decodingResult}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<fieldID>:{fieldID}");
            var decodingResultPtr = new StringPointer(decodingResult);
            var fieldIDPtr = new StringPointer(fieldID);
            // Provides an empty sDecoderFieldPosition buffer whose pointer is the output argument
            // of the native call.
            var fieldPositionPtr = BaseChameleonInputOutput<sDecoderFieldPosition>.EmptyStructEquivalentPtr();

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_ExtractFieldPosition(decodingResultPtr.DataPtr, fieldIDPtr.DataPtr, fieldPositionPtr.DataPtr);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                throw new ChameleonException(ccresult);
            }

            // Copies the native struct's fields into a fresh DecoderFieldPosition. If the call
            // fails, this line is never reached and no partial object is returned.
            var ret0 = new DecoderFieldPosition(); ret0.FillWithStructEquivalent(fieldPositionPtr.AsManaged());

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{ret0}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return ret0;
        }

        /// <summary>
        /// Instance method, so the card is added for this object's device; the path is passed to
        /// native code unchanged.
        /// </summary>
        public void AddCardFromFile(string filePath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<filePath>:{filePath}");

            CuResult ccresult = chbase.NativeSetString(ChameleonNative.Decoder_AddCardFromFile, filePath);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// The parameter is a string holding the card content itself rather than a path. It is
        /// logged at VERBOSITY_DATA, where the path-taking methods log theirs at VERBOSITY_INFO.
        /// </summary>
        public void AddCardFromBuffer(string fileStream)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_DATA, $"<fileStream>:{fileStream}");

            CuResult ccresult = chbase.NativeSetString(ChameleonNative.Decoder_AddCardFromBuffer, fileStream);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Same call shape as AddCardFromFile, but it passes a folder path to the native loader.
        /// </summary>
        public void LoadCardsFromPath(string folderPath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<folderPath>:{folderPath}");

            CuResult ccresult = chbase.NativeSetString(ChameleonNative.Decoder_LoadCardsFromPath, folderPath);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Takes no arguments besides the device id, which is passed directly rather than through
        /// chbase.
        /// </summary>
        public void ResetCards()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_ResetCards(DeviceID);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Mirrors GeneralParam_get but passes DeviceID first, so the value read is this device's
        /// setting. The returned tuple pairs the given name with the written integer.
        /// </summary>
        public Tuple<string, int> DeviceParam_get(string paramName)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<paramName>:{paramName}");
            // Starts at zero and is read back only after Success.
            var valuePtr = new TPointer<Int32>((Int32)new Int32());
            var paramNamePtr = new StringPointer(paramName);

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_DeviceParam_get(DeviceID, paramNamePtr.DataPtr, valuePtr.DataPtr);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                throw new ChameleonException(ccresult);
            }

            var ret0 = new Tuple<string, int>(paramName, valuePtr.AsManaged());

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{ret0}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return ret0;
        }

        /// <summary>
        /// The device-scoped form of GeneralParam_set: DeviceID is passed directly along with the
        /// name pointer and the integer.
        /// </summary>
        public void DeviceParam_set(string paramName, int value)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<paramName>:{paramName}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<value>:{value}");
            var paramNamePtr = new StringPointer(paramName);

            CuResult ccresult = (CuResult)ChameleonNative.Decoder_DeviceParam_set(DeviceID, paramNamePtr.DataPtr, value);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Unlike DeviceParam_set, this goes through chbase.NativeSetString, since its only
        /// argument besides the device is a single string.
        /// </summary>
        public void DeviceParam_load(string filePath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<filePath>:{filePath}");

            CuResult ccresult = chbase.NativeSetString(ChameleonNative.Decoder_DeviceParam_load, filePath);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                throw new ChameleonException(ccresult);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Runs two native calls in order. GetLastDecode takes the caller's decodeData pointer and
        /// writes a decode id; GetLastDecodeResult then fills a result buffer built from that id. A
        /// failure in either call throws, and the outcome is converted into a CcgDecodeResult.
        /// </summary>
        public CcgDecodeResult DecodeLastImage(CcgDecodeData decodeData)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            var decodeDataPtr = decodeData.Pointer;
            // Output slot for the decode id, initialised to zero before the native call writes it.
            var decodeIDPtr = new TPointer<uint>((uint)new uint());
            var ccresult = (CuResult)ChameleonNative.Decoder_GetLastDecode(DeviceID, decodeDataPtr.DataPtr, decodeIDPtr.DataPtr);

            // DecodeNotFound is let through on purpose: it does not throw, and an empty result is
            // returned, so callers get a CcgDecodeResult rather than an exception when no decode
            // exists. Every other non-success code throws.
            if (ccresult != CuResult.Success && ccresult != CuResult.DecodeNotFound)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                throw new ChameleonException(ccresult);
            }
            // This branch logs at info verbosity rather than error verbosity and skips the second
            // native call.
            if (ccresult == CuResult.DecodeNotFound)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                return new CcgDecodeResult();
            }

            // The native call writes the decode id into decodeIDPtr; its value sizes or tags the
            // result buffer built here, so this step must follow GetLastDecode. It is reached only
            // when GetLastDecode returned Success.
            var decodeResultPtr = new sCcgDecodeResultPtr((int)decodeIDPtr.AsManaged());
            // Fills the buffer built on the previous line. A non-success code here throws, even
            // though the first call succeeded.
            ccresult = (CuResult)ChameleonNative.Decoder_GetLastDecodeResult(DeviceID, decodeResultPtr.DataPtr);

            if (ccresult != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{ccresult}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                throw new ChameleonException(ccresult);
            }

            // Converts the filled native struct into the managed result returned to the caller.
            var ret0 = new CcgDecodeResult(); ret0.FillWithStructEquivalent(decodeResultPtr.AsManaged());

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ccresult}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{ret0}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return ret0;
        }
    }
}
