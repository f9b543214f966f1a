/*
 * Describes one LED bar request and converts it into a LedBarSettingStruct for native calls. The
 * request holds a channel, a light, whether to reset the previous state, and an RGB colour. Values
 * are fixed by the constructor, and ToString lists each property on its own line for logging.
 */
using System;
using System.Text;

using ChameleonCSharpWrapper.Internal;

namespace ChameleonCSharpWrapper
{
    public class LedBarSetting : BaseChameleonInputOutput<ChameleonCSharpWrapper.Internal.LedBarSettingStruct>
    {
        public eLedBarChannel LedBarChannel { get; private set; }
        public eLedBarLight LedBarLight { get; private set; }
        public bool ResetPreviousState { get; private set; }
        public byte RGB_Led_RedValue { get; private set; }
        public byte RGB_Led_GreenValue { get; private set; }
        public byte RGB_Led_BlueValue { get; private set; }

        public LedBarSetting(
            eLedBarChannel ledBarChannel,
            eLedBarLight ledBarLight,
            bool resetPreviousState,

            byte rgb_Led_RedValue,
            byte rgb_Led_GreenValue,
            byte rgb_Led_BlueValue
            )
        {
            LedBarChannel = ledBarChannel;
            LedBarLight = ledBarLight;

            ResetPreviousState = resetPreviousState;

            RGB_Led_RedValue = rgb_Led_RedValue;
            RGB_Led_GreenValue = rgb_Led_GreenValue;
            RGB_Led_BlueValue = rgb_Led_BlueValue;
        }

        /// <summary>
        /// Both enums are stored as uint values, and the bool becomes an int through
        /// Convert.ToInt32, so true gives 1 and false gives 0. The three colour bytes are copied as
        /// they are, each in the range 0 to 255.
        /// </summary>
        internal override LedBarSettingStruct ToStructEquivalent()
        {
            LedBarSettingStruct se = new LedBarSettingStruct
            {
                dwLedChannel = (uint)(eLedBarChannel)LedBarChannel,
                ledLight = (uint)(eLedBarLight)LedBarLight,
                bResetPreviousState = Convert.ToInt32(ResetPreviousState),
                RGB_Led_RedValue = RGB_Led_RedValue,
                RGB_Led_GreenValue = RGB_Led_GreenValue,
                RGB_Led_BlueValue = RGB_Led_BlueValue
            };

            return se;
        }

        /// <summary>
        /// Produces six lines in constructor order, such as "RGB_Led_RedValue = 255". Enums print
        /// by name when the value is defined and as a number otherwise.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine($"LedBarChannel = {LedBarChannel}");
            builder.AppendLine($"LedBarLight = {LedBarLight}");

            builder.AppendLine($"ResetPreviousState = {ResetPreviousState}");

            builder.AppendLine($"RGB_Led_RedValue = {RGB_Led_RedValue}");
            builder.AppendLine($"RGB_Led_GreenValue = {RGB_Led_GreenValue}");
            builder.AppendLine($"RGB_Led_BlueValue = {RGB_Led_BlueValue}");

            return builder.ToString();
        }
    }
}
