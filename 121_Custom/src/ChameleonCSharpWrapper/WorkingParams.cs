/*
 * Builds an unsigned bit mask of eCuWorkingParameter options, starting from zero and OR-ing in
 * each value passed to the chainable AddFeatures; ToString reports the mask in decimal.
 */
using System.Text;

namespace ChameleonCSharpWrapper
{
    public class WorkingParams
    {
        public static WorkingParams GetWorkingParams()
        {
            return new WorkingParams();
        }

        public uint WorkingOptions { get; private set; } = 0;

        public WorkingParams AddFeatures(eCuWorkingParameter workingParams)
        {
            // OR merges the new option without clearing earlier ones, so repeated calls accumulate
            // options and never remove them.
            WorkingOptions |= (uint)workingParams;
            return this;
        }

        public override string ToString()
        {
            StringBuilder sb = new();
            sb.AppendLine($"WorkingOptions = {WorkingOptions}");
            return sb.ToString();
        }
    }
}
