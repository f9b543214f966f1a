namespace Custom.PP54SM.CommunicationPorts
{
    internal sealed partial class USBDevice
    {
        /// <summary>
        /// Table of the SDK's obfuscated control flow (SharedHelpers.ComputeMaskBits, which
        /// nothing calls). Its values are not in the tree.
        /// </summary>
        internal static readonly int[] Table = new int[0];
    }
}
