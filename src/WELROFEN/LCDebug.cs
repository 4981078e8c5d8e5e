/*
 * Wraps UnityEngine.Debug behind two static switches. isDebug gates Log, LogWarning, LogError and
 * LogException, and isCoreDebug gates their Core counterparts. Both start false, so nothing prints
 * until one is set. Text messages get a time prefix from GetFrontText, and exceptions are passed
 * on without it.
 */
using System;
using UnityEngine;


namespace WELROFEN {
    public class LCDebug {
        /// <summary>
        /// Each flag gates only its own family, so either family can print while the other stays
        /// silent.
        /// </summary>
        public static bool isCoreDebug = false;
        public static bool isDebug = false;

        private LCDebug() {
        }

        //
        // methods
        //
        public static void Log(object message) {
            if (WELROFEN.LCDebug.isDebug) {
                Debug.Log(GetFrontText() + message);
            }
        }
        public static void Log(object message, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isDebug) {
                Debug.Log(GetFrontText() + message, context);
            }
        }
        public static void LogWarning(object message) {
            if (WELROFEN.LCDebug.isDebug) {
                Debug.LogWarning(GetFrontText() + message);
            }
        }
        public static void LogWarning(object message, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isDebug) {
                Debug.LogWarning(GetFrontText() + message, context);
            }
        }
        public static void LogError(object message) {
            if (WELROFEN.LCDebug.isDebug) {
                Debug.LogError(GetFrontText() + message);
            }
        }
        public static void LogError(object message, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isDebug) {
                Debug.LogError(GetFrontText() + message, context);
            }
        }
        /// <summary>
        /// Unlike the text methods, the exception goes to Unity as it is, with no time prefix.
        /// </summary>
        public static void LogException(System.Exception exception) {
            if (WELROFEN.LCDebug.isDebug) {
                UnityEngine.Debug.LogException(exception);
            }
        }
        public static void LogException(System.Exception exception, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isDebug) {
                UnityEngine.Debug.LogException(exception, context);
            }
        }

        /// <summary>
        /// Tracing in DataIOManager and LCCallback goes through CoreLog, so those lines need
        /// isCoreDebug, not isDebug.
        /// </summary>
        public static void CoreLog(object message) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                Debug.Log(GetFrontText() + message);
            }
        }
        public static void CoreLog(object message, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                Debug.Log(GetFrontText() + message, context);
            }
        }
        public static void CoreLogWarning(object message) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                Debug.LogWarning(GetFrontText() + message);
            }
        }
        public static void CoreLogWarning(object message, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                Debug.LogWarning(GetFrontText() + message, context);
            }
        }
        public static void CoreLogError(object message) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                Debug.LogError(GetFrontText() + message);
            }
        }
        public static void CoreLogError(object message, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                Debug.LogError(GetFrontText() + message, context);
            }
        }
        public static void CoreLogException(System.Exception exception) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                UnityEngine.Debug.LogException(exception);
            }
        }
        public static void CoreLogException(System.Exception exception, UnityEngine.Object context) {
            if (WELROFEN.LCDebug.isCoreDebug) {
                UnityEngine.Debug.LogException(exception, context);
            }
        }

        //
        // static methods
        //
        private static string GetFrontText() {
            // Prints LCTimeHelper.currentDateTime as given, tagged U, then its ToLocalTime()
            // value, tagged L, each as two-digit hours, minutes and seconds. For example, 9:05:03
            // and 18:05:03 give "09:05:03U(18:05:03L) => ".
            DateTime localTime = WELROFEN.LCTimeHelper.currentDateTime.ToLocalTime();
            DateTime gmtTime = WELROFEN.LCTimeHelper.currentDateTime;
            return string.Format("{0:00}:{1:00}:{2:00}U({3:00}:{4:00}:{5:00}L) => ", gmtTime.Hour, gmtTime.Minute, gmtTime.Second, localTime.Hour, localTime.Minute, localTime.Second);
        }
    }

}
