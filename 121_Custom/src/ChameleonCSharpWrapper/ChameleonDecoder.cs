using System;

using ChameleonCSharpWrapper.Internal;
using Custom.ChameleonCSharpWrapperE.Native;
using ChameleonCSharpWrapper.Internal.TypeUtils;
using Custom.ChameleonCSharpWrapperE.Internal.Log;

namespace ChameleonCSharpWrapper
{
    /// <summary>Implementation of a simple wrapper class for the use of ChameleonDecoder Cpp class.</summary>

    [Obsolete("This class is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder instead.")]
    public class ChameleonDecoder
    {
        /// <summary>
        /// This is fixed at construction. Every per-device call on this instance targets this id.
        /// </summary>
        public UInt32 DeviceID { get; private set; }

        private ChameleonBase chbase = null;

        /// <summary>
        /// One instance serves one device id. Static members act on settings that are not bound to
        /// any device.
        /// </summary>
        public ChameleonDecoder(UInt32 deviceId)
        {
            DeviceID = deviceId;
            // chbase is given the same id as DeviceID, so calls made through chbase and calls made
            // directly with DeviceID reach the same device.
            chbase = new ChameleonBase(deviceId);
        }

        /**
         * @brief Set the direction all relative file paths start from
         *
         * @param assetPath The direction all file paths start from
         * @return CuResult Execution status
         */
        [Obsolete("SetAssetsPath is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.SetAssetsPath instead.")]
        public static CuResult SetAssetsPath(string assetPath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(assetPath)}>:{assetPath}");

            StringPointer assetPath_ptr = new StringPointer(assetPath);

            // This is static and device independent. Relative file paths used by later calls are
            // resolved from this path.
            CuResult result = (CuResult)ChameleonNative.Decoder_SetAssetsPath(assetPath_ptr.DataPtr);

            // Zero is the only success code. Every other value is logged at error verbosity and
            // handed back unchanged, with no exception thrown.
            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Retrieves the value of a general parameter associated with the Decoder type
         *
         * @param paramName The general parameter name
         *
         * @return Maybe<Pair<string, int>> Error if the execution failed, the name and value of the parameter otherwise (in raw not adjusted if needed)
         */
        [Obsolete("GeneralParam_get is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.GeneralParam_get instead.")]
        public static Maybe<System.Tuple<string, int>> GeneralParam_get(string paramName)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(paramName)}>:{paramName}");

            TPointer<int> value_ptr = new TPointer<int>(0);
            StringPointer paramName_ptr = new StringPointer(paramName);

            // Any nonzero code means failure. In that case value_ptr is never read and still holds
            // its initial 0.
            CuResult result = (CuResult)ChameleonNative.Decoder_GeneralParam_get(paramName_ptr.DataPtr, value_ptr.DataPtr);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                // The Value is null on failure, so only Result is meaningful to the caller.
                return new Maybe<Tuple<string, int>>(result, null);
            }

            // The tuple pairs the requested name with the raw value exactly as the engine returned
            // it. No scaling or adjustment is applied here.
            var tuple = new Maybe<System.Tuple<string, int>>(result, new Tuple<string, int>(paramName, value_ptr.AsManaged()));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{tuple.Result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{tuple.Value}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return tuple;
        }

        /**
         * @brief Sets the value of a general parameter associated with the Decoder type
         *
         * @param paramName The general parameter name
         * @param value The new parameter value (in raw not adjusted if needed)
         * @return CuResult Execution status
         */
        [Obsolete("GeneralParam_set is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.GeneralParam_set instead.")]
        public static CuResult GeneralParam_set(string paramName, int value)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(paramName)}>:{paramName}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(value)}>:{value}");

            StringPointer paramName_ptr = new StringPointer(paramName);

            // This is a static call, so the value is a general decoder setting rather than one for
            // a particular device.
            CuResult result = (CuResult)ChameleonNative.Decoder_GeneralParam_set(paramName_ptr.DataPtr, value);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Configures a general parameter from a config file. Loads all the file keys that do not start with @GlobalChameleon and are correlated to a Decoder Parameter
         *
         * @param filePath The parameters file path
         * @return CuResult Execution status
         */
        [Obsolete("GeneralParam_load is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.GeneralParam_load instead.")]
        public static CuResult GeneralParam_load(string filePath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(filePath)}>:{filePath}");

            StringPointer filePath_ptr = new StringPointer(filePath);

            // This is a static call with no device id, so the loaded settings are not tied to any
            // single decoder instance.
            CuResult result = (CuResult)ChameleonNative.Decoder_GeneralParam_load(filePath_ptr.DataPtr);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Extracts the position of the field associated with the identifier from the decoding result and decoded result. Useful for the selection of a text region
         *
         * @param decodingResult The decoding result (full decoded result)
         * @param fieldID The id of the field for which to extract the position
         * @return The extracted position as a DecoderFieldPosition object
         */
        [Obsolete("ExtractFieldPosition is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.ExtractFieldPosition instead.")]
        public static Maybe<DecoderFieldPosition> ExtractFieldPosition(string decodingResult, string fieldID)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(decodingResult)}>:{decodingResult}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(fieldID)}>:{fieldID}");

            StringPointer decodingResult_ptr = new StringPointer(decodingResult);
            StringPointer fieldID_ptr = new StringPointer(fieldID);
            // Start from an empty struct buffer that the native call fills in. Its contents are
            // read only when the call reports success.
            TPointer<sDecoderFieldPosition> fieldPos_ptr = BaseChameleonInputOutput<sDecoderFieldPosition>.EmptyStructEquivalentPtr();

            CuResult result = (CuResult)ChameleonNative.Decoder_ExtractFieldPosition(decodingResult_ptr.DataPtr, fieldID_ptr.DataPtr, fieldPos_ptr.DataPtr);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                // A failed extraction returns a null Value alongside the failing result code.
                return new Maybe<DecoderFieldPosition>(result, null);
            }

            DecoderFieldPosition fieldPos = new DecoderFieldPosition();
            // Convert the native position struct into the managed DecoderFieldPosition only after
            // success, so a failed lookup never yields a partly filled object.
            fieldPos.FillWithStructEquivalent(fieldPos_ptr.AsManaged());

            var ret = new Maybe<DecoderFieldPosition>(result, fieldPos);

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ret.Result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{ret.Value}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return ret;
        }

        /**
         * @brief Adds a card file to the decoder database
         *
         * @param filePath The cards file path
         * @return CuResult Execution status
         */
        [Obsolete("AddCardFromFile is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.AddCardFromFile instead.")]
        public CuResult AddCardFromFile(string filePath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(filePath)}>:{filePath}");

            // This goes through chbase, which was built with this instance's device id, so the
            // card is added for that device.
            CuResult result = chbase.NativeSetString(ChameleonNative.Decoder_AddCardFromFile, filePath);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Adds a card from a buffer to the decoder database
         *
         * @param fileStream The cards file content
         * @return CuResult Execution status
         */
        [Obsolete("AddCardFromBuffer is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.AddCardFromBuffer instead.")]
        public CuResult AddCardFromBuffer(string fileStream)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            // The buffer content is logged at data verbosity rather than info. It holds whole card
            // file contents, which can be large.
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_DATA, $"<{nameof(fileStream)}>:{fileStream}");

            // The buffer is passed as a string, so card content must be text.
            CuResult result = chbase.NativeSetString(ChameleonNative.Decoder_AddCardFromBuffer, fileStream);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Adds the cards from a specified path. Also sets the Decoder CardsPath parameter to the specified path as the last instruction
         *
         * @param folderPath The cards folder path
         * @return CuResult Execution status
         */
        [Obsolete("LoadCardsFromPath is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.LoadCardsFromPath instead.")]
        public CuResult LoadCardsFromPath(string folderPath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(folderPath)}>:{folderPath}");

            // The engine also sets the Decoder CardsPath parameter to folderPath as its last step.
            CuResult result = chbase.NativeSetString(ChameleonNative.Decoder_LoadCardsFromPath, folderPath);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /// @brief Resets the cards
        /// @return CuResult Execution status
        [Obsolete("ResetCards is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.ResetCards instead.")]
        public CuResult ResetCards()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

            // This call passes DeviceID straight to the engine instead of going through chbase.
            // Both carry the same id set in the constructor.
            CuResult result = (CuResult)ChameleonNative.Decoder_ResetCards(DeviceID);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Retrieves the value of a parameter associated with the device instance
         *
         * @param paramName The parameter name
         *
         * @return Maybe<Pair<string, int>> Error if the execution failed, the name and value of the parameter otherwise (in raw not adjusted if needed)
         */
        [Obsolete("DeviceParam_get is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.DeviceParam_get instead.")]
        public Maybe<System.Tuple<string, int>> DeviceParam_get(string paramName)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(paramName)}>:{paramName}");

            TPointer<int> value_ptr = new TPointer<int>(0);
            StringPointer paramName_ptr = new StringPointer(paramName);
            // This works the same way as GeneralParam_get but is scoped to this instance's
            // DeviceID.
            CuResult result = (CuResult)ChameleonNative.Decoder_DeviceParam_get(DeviceID, paramName_ptr.DataPtr, value_ptr.DataPtr);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                // The Value is null on failure, so callers must check Result first.
                return new Maybe<Tuple<string, int>>(result, null);
            }

            // The value is returned raw, paired with the name that was asked for.
            var tuple = new Maybe<System.Tuple<string, int>>(result, new Tuple<string, int>(paramName, value_ptr.AsManaged()));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{tuple.Result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{tuple.Value}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return tuple;
        }

        /**
         * @brief Sets the value of a parameter associated with the device instance
         *
         * @param paramName The parameter name
         * @param value The new parameter value (in raw not adjusted if needed)
         * @return CuResult Execution status
         */
        [Obsolete("DeviceParam_set is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.DeviceParam_set instead.")]
        public CuResult DeviceParam_set(string paramName, int value)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(paramName)}>:{paramName}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(value)}>:{value}");

            StringPointer paramName_ptr = new StringPointer(paramName);

            // The value is passed raw and not adjusted. It applies only to this instance's device.
            CuResult result = (CuResult)ChameleonNative.Decoder_DeviceParam_set(DeviceID, paramName_ptr.DataPtr, value);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Configures a parameter from a config file. Loads all the file keys that do not start with @GlobalChameleon and are correlated to a Decoder Parameter
         *
         * @param filePath The parameters file path
         * @return CuResult Execution status
         */
        [Obsolete("DeviceParam_load is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.DeviceParam_load instead.")]
        public CuResult DeviceParam_load(string filePath)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<{nameof(filePath)}>:{filePath}");

            // This loads parameters for this device only, whereas GeneralParam_load applies
            // decoder-wide settings.
            CuResult result = chbase.NativeSetString(ChameleonNative.Decoder_DeviceParam_load, filePath);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            }
            else
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            }

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        /**
         * @brief Attempts a decoding on the last source image that the decoder received. Decoding conditions are those specified by the decode data object
         *
         * @param decodeData A configuration struct, defining which id's from cards and cameras to use, and how long the decoding operation should be executed
         * @return Maybe<CcgDecodeResult> Error or the decoded result struct
         */
        [Obsolete("DecodeLastImage is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDecoder.DecodeLastImage instead.")]
        public Maybe<CcgDecodeResult> DecodeLastImage(CcgDecodeData decodeData)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

            // The caller's decodeData supplies its own native pointer, so the engine reads the
            // settings held by that object at the moment of the call.
            TPointer<sCcgDecodeData> decodeData_ptr = decodeData.Pointer;
            // The native side writes the number of result entries here. The starting 0 is only a
            // placeholder and is read only after the call returns success.
            TPointer<UInt32> nToFill_ptr = new TPointer<uint>(0);
            CuResult result = (CuResult)ChameleonNative.Decoder_GetLastDecode(DeviceID, decodeData_ptr.DataPtr, nToFill_ptr.DataPtr);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                // A failed first step returns before any result buffer is allocated. Value is
                // null, so callers must check Result before using Value.
                return new Maybe<CcgDecodeResult>(result, null);
            }

            // Size the result buffer from the count the first call wrote. Decoder_GetLastDecode
            // must run before this line, because nToFill is only valid after it succeeds and
            // sizing from its initial 0 would give an empty buffer.
            sCcgDecodeResultPtr decodedResults_ptr = new sCcgDecodeResultPtr((int)nToFill_ptr.AsManaged());
            // This second call fills the buffer sized above. It overwrites result, so the returned
            // Maybe reports the status of this call and not the first one.
            result = (CuResult)ChameleonNative.Decoder_GetLastDecodeResult(DeviceID, decodedResults_ptr.DataPtr);

            if (result != (CuResult)0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                // A failure while fetching results also yields a null Value, even though the first
                // step succeeded and reported a count.
                return new Maybe<CcgDecodeResult>(result, null);
            }

            CcgDecodeResult decodedResult = new CcgDecodeResult();
            // Copy the native result struct into a managed object so the returned value does not
            // depend on the native buffer.
            decodedResult.FillWithStructEquivalent(decodedResults_ptr.AsManaged());

            var ret = new Maybe<CcgDecodeResult>(result, decodedResult);

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{ret.Result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{ret.Value}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return ret;
        }
    }
}
