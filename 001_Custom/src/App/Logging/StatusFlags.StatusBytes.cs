namespace App.Logging
{
    internal sealed partial class StatusFlags
    {
        /// <summary>
        /// Table of the SDK's obfuscated control flow (SharedHelpers.ComputeMaskBits, which
        /// nothing calls). Its values are not in the tree.
        /// </summary>
        internal static readonly byte[] StatusBytes = new byte[0];
    }
}
