namespace App.Logging
{
    /// <summary>
    /// Result of a communication or printer call: one success flag and one payload (the data read,
    /// or the error that stopped the call). The callers read both under several names.
    /// </summary>
    internal sealed class CommResult
    {
        public bool Item1 { get; set; }

        public object Item2 { get; set; }

        public CommResult(bool success)
        {
            Item1 = success;
        }

        public CommResult(bool success, object value)
        {
            Item1 = success;
            Item2 = value;
        }

        public bool IsSuccess => Item1;
        public bool Success => Item1;
        public bool success => Item1;
        public bool isSuccessful => Item1;
        public bool isOK => Item1;
        public bool WasOk => Item1;
        public bool Status => Item1;

        public object Result => Item2;
        public object returnObj => Item2;
        public object ReturnedValue => Item2;
        public object value => Item2;
        public object Error => Item2;
        public object Exception => Item2;
        public object exception => Item2;
        public object StatInfo => Item2;
    }
}
