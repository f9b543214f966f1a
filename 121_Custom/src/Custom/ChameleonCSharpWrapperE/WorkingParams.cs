using System.Text;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Defines the <see cref="WorkingParams" />
    /// </summary>
    public class WorkingParams
    {
        /// <summary>
        /// Gets the WorkingOptions
        /// </summary>
        public uint WorkingOptions { get; private set; } = 0;

        /// <summary>
        /// The GetWorkingParams
        /// </summary>
        /// <returns>The <see cref="WorkingParams"/></returns>
        public static WorkingParams GetWorkingParams() => new WorkingParams();

        /// <summary>
        /// The AddFeatures
        /// </summary>
        /// <param name="workingParams">The <see cref="eCuWorkingParameter" /></param>
        /// <returns>The <see cref="WorkingParams" /></returns>
        public WorkingParams AddFeatures(eCuWorkingParameter workingParams)
        {
            // Options are OR-ed in, so repeating one is harmless and combined enum values add all
            // their bits. Nothing here clears a bit.
            WorkingOptions |= (uint)workingParams;
            return this;
        }

        /// <summary>
        /// The ToString
        /// </summary>
        /// <returns>The <see cref="string" /></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The value prints as a plain decimal number, so the individual option names are not
            // shown, and the result ends with a newline.
            sb.AppendLine($"{nameof(WorkingOptions)} = {WorkingOptions}");
            return sb.ToString();
        }
    }
}
