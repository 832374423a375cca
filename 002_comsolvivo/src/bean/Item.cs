namespace com.solvivo.bean {
	/// <summary>
	/// Bean class of  "name:value" items
	/// </summary>
	public class Item {
		/// <summary>
        /// Name attribute
        /// </summary>
        public string Name { get; set; }
		/// <summary>
        /// Value attribute
        /// </summary>
        public int Value { get; set; }
		/// <summary>
		/// Constructor
		/// </summary>
		public Item(string name, int value) {
			Name = name;
			Value = value;
		}

		/// <summary>
		/// Default toString implementation
		/// </summary>
		public override string ToString() {
			// List controls show ToString, so Name is displayed while Value carries the numeric
			// option.
			return Name;
		}
	}
}
