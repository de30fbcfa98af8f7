// Stand-in for the Flurry analytics SDK: each event is written to the log.
using System.Collections.Generic;
using UnityEngine;

namespace FlurrySDK
{
    public static class Flurry
    {
        public enum LogLevel { VERBOSE = 2, DEBUG = 3, INFO = 4, WARN = 5, ERROR = 6, ASSERT = 7 }
        public enum Gender { MALE, FEMALE }
        public enum EventRecordStatus { FlurryEventFailed, FlurryEventRecorded, FlurryEventUniqueCountExceeded, FlurryEventParamsCountExceeded, FlurryEventLogCountExceeded, FlurryEventLoggingDelayed, FlurryEventAnalyticsDisabled }

        public class Builder
        {
            public Builder WithCrashReporting(bool crashReporting) => this;
            public Builder WithLogEnabled(bool enableLog) => this;
            public Builder WithLogLevel(LogLevel logLevel) => this;
            public void Build(string apiKey) { Debug.Log("Flurry built"); }
        }

        public static string GetAgentVersion() => "stand-in";
        public static string GetReleaseVersion() => "stand-in";
        public static void SetAge(int age) { }
        public static void SetGender(Gender gender) { }
        public static void SetReportLocation(bool reportLocation) { }
        /// <summary>
        /// Always returns FlurryEventRecorded and ignores timed, while the SDK signals failures and
        /// limits with the other statuses; the Builder options are ignored too.
        /// </summary>
        public static EventRecordStatus LogEvent(string eventId, IDictionary<string, string> parameters, bool timed)
        {
            var parts = new List<string>();
            foreach (var p in parameters) parts.Add(p.Key + "=" + p.Value);
            Debug.Log("Flurry event " + eventId + " {" + string.Join(", ", parts) + "}");
            return EventRecordStatus.FlurryEventRecorded;
        }
    }
}
