// The current time in UTC, as LCDebug stamps its lines.
using System;

namespace WELROFEN {
    public static class LCTimeHelper {
        public static DateTime currentDateTime {
            get { return DateTime.UtcNow; }
        }
    }
}
