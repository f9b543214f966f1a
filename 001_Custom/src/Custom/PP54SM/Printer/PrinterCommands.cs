namespace Custom.PP54SM.Printer
{
    /// <summary>
    /// The printer's command bytes. They are not in the tree and none are made up here: every
    /// command is empty, so nothing reaches the printer and the exchanges that need its answer
    /// end with the SDK's own error (printer not found).
    /// </summary>
    static class PrinterCommands
    {
        public static readonly byte[] InitCommand = new byte[0];
        public static readonly byte[] StatusCommand = new byte[0];
        public static readonly byte[] ReadCommand = new byte[0];
        public static readonly byte[] PingCommand = new byte[0];
        public static readonly byte[] EventCommand = new byte[0];
    }
}
