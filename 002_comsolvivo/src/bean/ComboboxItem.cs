/*
 * Pairs display text with a value; converting it to a string gives only the text.
 */
using System;

namespace com.solvivo.bean {

	[System.Serializable]
	class ComboboxItem {
        public String Text { get; set; }
        public String Value { get; set; }

        /// <summary>
        /// Value stays out of the string form, so a null Text yields null.
        /// </summary>
        public override String ToString() {
            return Text;
        }
    }
}
