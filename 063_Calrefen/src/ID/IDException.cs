using System;
using System.Runtime.Serialization;

namespace Calrefen.ID {
	/// <summary>
	/// The exception thrown when a method returns with a result code that's not <see cref="Result.OK"/>.
	/// </summary>
	/// <remarks>
	/// The result code will be set to the value returned by the failed method,
	/// and the message will most likely contain further information.
	///
	/// If a function call using IDKit would throw a <see cref="IDException"/>, see the
	/// log, setup logging or check the return code.</remarks>
	public class IDException : Exception {
		/// <summary>
		/// The result code from the failed call. Its setter is private, so it stays fixed after
		/// construction.
		/// </summary>
		public Result ResultCode { get; private set; }


		public IDException(Result resultCode) {
			ResultCode = resultCode;
		}

		public IDException(Result resultCode, string message) : base(message) {
			ResultCode = resultCode;
		}

		/// <summary>
		/// The formatting overloads are obsolete. Pass a finished message to the (Result, string)
		/// constructor instead.
		/// </summary>
		[Obsolete]
		public IDException(Result resultCode, string format, params object[] args) : base(string.Format(format, args)) {
			ResultCode = resultCode;
		}

		[Obsolete]
		public IDException(Result resultCode, string message, Exception innerException) : base(message, innerException) {
			ResultCode = resultCode;
		}

		[Obsolete]
		public IDException(Result resultCode, string format, Exception innerException, params object[] args)
			: base(string.Format(format, args), innerException) {
			ResultCode = resultCode;
		}

		/// <summary>
		/// This constructor does not restore ResultCode from the serialized data. It uses the value
		/// passed in.
		/// </summary>
		[Obsolete]
		protected IDException(Result resultCode, SerializationInfo info,
		  StreamingContext context) : base(info, context) {
			ResultCode = resultCode;
		}
	}
}
