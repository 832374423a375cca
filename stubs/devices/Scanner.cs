// Stand-in for the WIA scanner device and its selection dialog, which can't be had here: selecting
// picks the one stand-in WIA device.
using System;

namespace com.solvivo.wia {
    public class Scanner {
        public const string StandInDeviceId = "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0000";

        private string deviceName = "";
        private string deviceId = "";

        public bool selectScanner() {
            deviceName = "Stand-in WIA scanner";
            deviceId = StandInDeviceId;
            return true;
        }

        public string getDeviceName() {
            return deviceName;
        }

        public string getDeviceID() {
            return deviceId;
        }
    }
}
