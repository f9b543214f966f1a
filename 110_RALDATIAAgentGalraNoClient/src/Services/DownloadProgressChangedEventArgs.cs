using System;

namespace RALDATIA.Agent.GalraNoClient.Services;

    /// <summary>
    /// Progress is Value out of Maximum; for example Value 25 with Maximum 200 is 12.5%. Neither
    /// argument is range-checked, so callers dividing by Maximum must handle zero.
    /// </summary>
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public DownloadProgressChangedEventArgs(int maximum, int value)
        {
            Maximum = maximum;
            Value = value;
        }

        /// <summary>
        /// The value that represents 100% progress.
        /// </summary>
        public int Maximum { get; }

        /// <summary>
        /// The value that represents current progress.
        /// </summary>
        public int Value { get; }
    }
