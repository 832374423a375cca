// Stand-in for the TWAIN data source manager and its source dialog, which can't be had here:
// selecting picks the one stand-in TWAIN source.
using System;

namespace com.solvivo.twain {
    public class Twain {
        private string currentName = "";

        public void Init(IntPtr handle) {
        }

        public void Select() {
            currentName = "Stand-in TWAIN source";
        }

        public string GetCurrentName() {
            return currentName;
        }
    }
}
