using System;

namespace com.solvivo.bean {
	/// <summary>
	/// XML bean containing Gui preferences
	/// </summary>
	[Serializable]
	public class ConfigBean {
		/// <summary>
		/// Document manager host url 
		/// </summary>
		public string Host { get; set; }
		/// <summary>
        /// Api key
        /// </summary>
		public string ApiKey { get; set; }
		/// <summary>
		/// Interface language
		/// </summary>
		public string Language { get; set; }
		/// <summary>
        /// Parameter for versioning
        /// </summary>
		public int Version { get; set; }
		/// <summary>
		/// Properties without an initializer keep the type default until set: null for strings, 0
		/// for ints, false for bools.
		/// </summary>
		public string Attachment { get; set; }
		public int Intercept { get; set; }
		public bool AttachmentLog { get; set; }
		public bool AddMetadata { get; set; }
		public string LDScannerLanguage { get; set; }
	}
}
