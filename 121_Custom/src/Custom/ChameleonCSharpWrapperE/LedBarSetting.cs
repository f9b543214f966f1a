/*
 * Managed form of one LED bar command: the channel, the light, whether the earlier state is reset,
 * and an RGB triple. ToStructEquivalent converts it into a LedBarSettingStruct for the native
 * side. ToString gives one "name = value" line for each property.
 */
namespace Custom.ChameleonCSharpWrapperE
{
    using Custom.ChameleonCSharpWrapperE.Internal;
    using Custom.ChameleonCSharpWrapperE.Internal.Log;
    using Custom.ChameleonCSharpWrapperE.Native;
    using System;
    using System.Text;

    public class LedBarSetting : BaseChameleonInputOutput<LedBarSettingStruct>
    {
        public eLedBarChannel LedBarChannel { get; private set; }
        public eLedBarLight LedBarLight { get; private set; }
        public bool ResetPreviousState { get; private set; }
        public byte RGB_Led_RedValue { get; private set; }
        public byte RGB_Led_GreenValue { get; private set; }
        public byte RGB_Led_BlueValue { get; private set; }

        /// <summary>
        /// Accepts any byte for each colour channel, from 0 to 255, and stores all six values
        /// without checks.
        /// </summary>
        public LedBarSetting(eLedBarChannel ledBarChannel, eLedBarLight ledBarLight, bool resetPreviousState, byte rgb_Led_RedValue, byte rgb_Led_GreenValue, byte rgb_Led_BlueValue)
        {
            LedBarChannel = ledBarChannel;
            LedBarLight = ledBarLight;
            ResetPreviousState = resetPreviousState;
            RGB_Led_RedValue = rgb_Led_RedValue;
            RGB_Led_GreenValue = rgb_Led_GreenValue;
            RGB_Led_BlueValue = rgb_Led_BlueValue;
        }

        internal override LedBarSettingStruct ToStructEquivalent()
        {
            LedBarSettingStruct ledBarSetting = new()
            {
                dwLedChannel = (uint)LedBarChannel,
                ledLight = (uint)LedBarLight,
                bResetPreviousState = Convert.ToInt32(ResetPreviousState),
                RGB_Led_RedValue = RGB_Led_RedValue,
                RGB_Led_GreenValue = RGB_Led_GreenValue,
                RGB_Led_BlueValue = RGB_Led_BlueValue
            };
            return ledBarSetting;
        }

        /// <summary>
        /// Lists the six properties in declaration order; an enum prints by name, or as a number if
        /// it has no named member.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbValue = new();
            sbValue.AppendLine($"LedBarChannel = {LedBarChannel}");
            sbValue.AppendLine($"LedBarLight = {LedBarLight}");
            sbValue.AppendLine($"ResetPreviousState = {ResetPreviousState}");
            sbValue.AppendLine($"RGB_Led_RedValue = {RGB_Led_RedValue}");
            sbValue.AppendLine($"RGB_Led_GreenValue = {RGB_Led_GreenValue}");
            sbValue.AppendLine($"RGB_Led_BlueValue = {RGB_Led_BlueValue}");
            return sbValue.ToString();
        }
    }
}
