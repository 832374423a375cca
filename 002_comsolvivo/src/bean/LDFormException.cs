using System;
using System.Runtime.Serialization;

namespace com.solvivo.bean{
	/// <summary>
	/// Form exception.
	/// </summary>
	[Serializable()]
	public class LDFormException : Exception {
		/// <summary>
        /// Default constructor
        /// </summary>
		public LDFormException(){}
		public LDFormException(string  message): base(message){}
		/// <summary>
		/// Serialization constructor
		/// </summary>
		protected LDFormException (SerializationInfo info, StreamingContext context) : base(info, context){}
		/// <summary>
		/// Keeps the original failure as InnerException, so its stack trace survives being rethrown
		/// as a form error.
		/// </summary>
		public LDFormException (String  message, Exception inner) : base(message, inner){}
	}
}
