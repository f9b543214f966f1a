/*
 * Exception raised by the YAML parser; the position overload builds a message from the failed
 * check's text, the count of line breaks consumed and the character offset where parsing stopped.
 */
using System;
using System.Runtime.Serialization;

namespace Calrefen {
	[Serializable]
	class YAMLException : Exception {
		int Line;
		int Pos;

		public YAMLException() { }

		public YAMLException(string message) : base(message) { }

		public YAMLException(string message, Exception innerException) : base(message, innerException) { }

		public YAMLException(string func, int line, int pos)
			: base("Invalid YAML syntax (" + func + " - " + "Line: " + line + ", " + "Position: " + pos + ")") {
			Line = line;
			Pos = pos;
		}

		protected YAMLException(SerializationInfo info,
		  StreamingContext context) : base(info, context) {
		}
	}
}
