/*
 * Carries seven values from the native extended status struct, each cast straight to
 * OptionalStatus. A value of 0 becomes NotAvailable, 1 Enabled, 2 Disabled and 3 Unknown. Unlike
 * ScannerStatus, nothing is reduced to a bool, so each field can report that the device does not
 * provide it.
 */
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    public class ScannerStatusExtended : BaseChameleonInputOutput<ScannerStatusExtendedStruct>
    {
        public OptionalStatus ScanInProgress { get; private set; }
        public OptionalStatus EjectInProgress { get; private set; }
        public OptionalStatus RetractInProgress { get; private set; }
        public OptionalStatus CalibrationInProgress { get; private set; }
        public OptionalStatus ErrorShortTicket { get; private set; }
        public OptionalStatus ErrorLongTicket { get; private set; }
        public OptionalStatus ErrorPitTickle { get; private set; }

        internal override void FillWithStructEquivalent(in ScannerStatusExtendedStruct structEquivalent)
        {
            // The casts are unchecked, so a native value of 4 or more has no member. It is stored
            // as is and prints as its number in ToString.
            ScanInProgress = (OptionalStatus)structEquivalent.bScanInProgress;
            EjectInProgress = (OptionalStatus)structEquivalent.bEjectInProgress;
            RetractInProgress = (OptionalStatus)structEquivalent.bRetractInProgress;
            CalibrationInProgress = (OptionalStatus)structEquivalent.bCalibrationInProgress;
            ErrorShortTicket = (OptionalStatus)structEquivalent.bErrorShortTicket;
            ErrorLongTicket = (OptionalStatus)structEquivalent.bErrorLongTicket;
            ErrorPitTickle = (OptionalStatus)structEquivalent.bErrorPitTickle;
        }

        /// <summary>
        /// One "Name = value" line per property, in declaration order.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine($"ScanInProgress = {ScanInProgress}");
            stringBuilder.AppendLine($"EjectInProgress = {EjectInProgress}");
            stringBuilder.AppendLine($"RetractInProgress = {RetractInProgress}");
            stringBuilder.AppendLine($"CalibrationInProgress = {CalibrationInProgress}");
            stringBuilder.AppendLine($"ErrorShortTicket = {ErrorShortTicket}");
            stringBuilder.AppendLine($"ErrorLongTicket = {ErrorLongTicket}");
            stringBuilder.AppendLine($"ErrorPitTickle = {ErrorPitTickle}");

            return stringBuilder.ToString();
        }
    }
}
