// Stand-in for the WIA device queries, which can't be had here: the stand-in WIA device reports its
// own resolutions, an unknown device none.
using System.Collections.Generic;

namespace com.solvivo.wia {
    public static class WiaApi {
        public static List<int> GetSupportedResolutions(string deviceId) {
            if (deviceId == Scanner.StandInDeviceId)
                return new List<int> { 75, 150, 240, 300, 600 };
            return new List<int>();
        }
    }
}
