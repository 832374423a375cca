namespace com.solvivo.bean {
	/// <summary>
	/// Xml representation of a document contained by the created dcumentsSpec xml
	/// </summary>
	[System.Serializable]
	public class XMLDocumentBean {
		/// <summary>
        /// Type to handle a Word document
        /// </summary>
		public const string TYPE_WORD = "word";
		/// <summary>
        /// Type to handle an Excel document
        /// </summary>
		public const string TYPE_EXCEL = "excel";
		/// <summary>
        /// Type to handle a PowerPoint document
        /// </summary>
		public const string TYPE_POWER_POINT = "powerpoint";
		/// <summary>
        /// Type to handle a Visio document
        /// </summary>
		public const string TYPE_VISIO = "visio";		
		
		 /// <summary>
		 /// Fields start empty, so getters return an empty string rather than null until a setter
		 /// runs. A setter can still store null.
		 /// </summary>
		 private string name = "";
		 private string UUID = "";
		 private string localFilename = "";
		 private string path = "";
		 private string type = "";
		 
		 public string getLocalFilename() {
			 return localFilename;
		 }

		 public string getName() {
			 return name;
		 }

		 public string getPath() {
			 return path;
		 }

		 public string getType() {
			 return type;
		 }

		 public string getUUID() {
			 return UUID;
		 }

		 public void setLocalFilename(string localFilename) {
			 this.localFilename = localFilename;
		 }

		 public void setName(string name) {
			 this.name = name;
		 }

		 public void setPath(string path){
			 this.path = path;
		 }

		 /// <summary>
		 /// Nothing here checks against the TYPE_ constants: any string, including null or an
		 /// unknown type, is stored as given.
		 /// </summary>
		 public void setType(string type){
			 this.type = type;
		 }

		 public void setUUID(string UUID) {
			 this.UUID = UUID;
		 }	
	}
}
