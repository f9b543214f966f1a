using App.Logging;

namespace Custom.PP54SM
{
    public partial class CybeNixException
    {
        /// <summary>
        /// Message and StrErrorDescription are both the Description attribute text of cErr.
        /// </summary>
        internal CybeNixException(CybeNixError cErr) : base(ByteConverter.GetDescription(cErr))
        {
            errorCode = cErr;
            descriptionText = ByteConverter.GetDescription(cErr);
        }
    }
}
