/*
 * Joins several callback-based requests into one completion report. Each request receives the same
 * requestCallback, which reports true to the caller once every request has reported success,
 * reports false on the first failure and ignores every report after either.
 */
namespace WELROFEN {
    public class LCCallback {
        private LCCallback() {
        }

        /// <summary>
        /// With no requests, callback is never called. A request that reports success twice is
        /// counted twice. For three requests reporting true, false, true, the result is false at
        /// the second report and the third is only logged.
        /// </summary>
        public static void JoinRequest(LCCallbackOnFinish callback, params LCCallbackVoidFromFinish[] requests) {

            object thisLock = new object();
            bool isFinish = false;

            int requestCountMax = requests.Length;
            int requestCount = 0;

            LCCallbackOnFinish requestCallback = (bool isSuccess) => {
                lock (thisLock) {
                    LCDebug.CoreLog((requestCount+1) + " / " + requestCountMax + " = " + isSuccess + (isFinish==true?" but already finish.":string.Empty));

                    if (!isFinish && isSuccess == true) {
                        requestCount += 1;
                        if (requestCount >= requestCountMax) {
                            if (callback != null) {
                                callback(true);
                            }
                            isFinish = true;
                        }
                    } else if (!isFinish && isSuccess == false) {
                        if (callback != null) {
                            callback(false);
                        }
                        isFinish = true;
                    }
                }
            };

            foreach (LCCallbackVoidFromFinish request in requests) {
                request(requestCallback);
            }
        }
    }
}
