namespace App.Logging
{
    internal sealed partial class SharedHelpers
    {
        // Types the SDK's hidden-string lookups take as a key; they hold nothing.
        internal sealed class HelperEntry { }

        internal sealed class HelperData { }

        internal enum PrinterStatusType { }
    }

    // Types the SDK's hidden-string lookups take as a key; they hold nothing.
    internal sealed class LogSource { }

    internal sealed class LogEntry { }
}
