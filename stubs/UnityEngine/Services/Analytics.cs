// Stand-in for the Unity engine API: UnityEngine.Analytics. Plain .NET code, not Unity: the analytics service is not
// rebuilt; what the game hands it is recorded (Analytics.sent, for the host and the tests) and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public enum Gender { Male, Female, Unknown }

    public static class Analytics {
        public static readonly List<string> sent = new List<string>();

        static AnalyticsResult Record(string what) {
            sent.Add(what);
            Debug.Log("[Analytics] " + what);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            return Record(customEventName + " {" + data + "}");
        }

        public static AnalyticsResult SetUserId(string userId) { return Record("userId=" + userId); }

        public static AnalyticsResult SetUserGender(Gender gender) { return Record("gender=" + gender); }

        public static AnalyticsResult SetUserBirthYear(int birthYear) { return Record("birthYear=" + birthYear); }
    }
}
