/*
 * Forwards local notification and push settings to an Android Java object. Awake creates that
 * object and calls its init, and the static methods then pass schedule, cancel and push-setting
 * calls to it. Each forwarding method uses the static cls_lc, so an instance of this component
 * must have run Awake first.
 */
using UnityEngine;

public class LCNotification : MonoBehaviour {
    /// <summary>
    /// Shared by all instances; each Awake replaces it with a new Java object.
    /// </summary>
    static AndroidJavaObject cls_lc;

    private void Awake() {
        cls_lc = new AndroidJavaObject("com.fenvora.Library.LCAndroid");
        cls_lc.Call("init");
    }

    /// <summary>
    /// A null or empty message becomes an empty string; any other message is round-tripped through
    /// UTF-8. endTime is cast to long, so 1234.9 is sent as 1234, and the type's integer value is
    /// passed twice. Returns true after the call.
    /// </summary>
    public static bool LocalNotificationSetup(LOCALPUSHTYPE type, string message, double endTime) {                 // return: success
        bool registed = true;
        if (registed) {
            if (!string.IsNullOrEmpty(message)) {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(message);
                message = System.Text.Encoding.UTF8.GetString(bytes);
            } else
                message = string.Empty;
            Debug.Log("call LocalNotificationSetup : " + message);
            cls_lc.Call("LocalNotificationSetup", (int)type, message, (long)endTime, (int)type);
            return true;
        } else
            return false;
    }
    public static bool LocalNotificationCancel(LOCALPUSHTYPE type) {
        cls_lc.Call("LocalNotificationCancel", (int)type, (int)type);
        return true;
    }
    /// <summary>
    /// The iPhone path. It cancels nothing and always returns false.
    /// </summary>
    public static bool _AllLocalNotificationCancel() {                                                              // return: success
        return false;
    }
    public static void AllLocalNotificationCancel() {
        Debug.Log("AllLocalNotificationCancel Called");
        // On Android, eight types are cancelled one at a time. iPhone goes to
        // _AllLocalNotificationCancel, and any other platform does nothing.
        if (Application.platform == RuntimePlatform.Android) {
            LocalNotificationCancel(LOCALPUSHTYPE.BeforeMondayWeekResult);
            LocalNotificationCancel(LOCALPUSHTYPE.MondayWeekResult);
            LocalNotificationCancel(LOCALPUSHTYPE.DailyCheck);
            LocalNotificationCancel(LOCALPUSHTYPE.EnergyFull);
            LocalNotificationCancel(LOCALPUSHTYPE.BeforeThursdayWeekResult);
            LocalNotificationCancel(LOCALPUSHTYPE.ThursdayWeekResult);
            LocalNotificationCancel(LOCALPUSHTYPE.FinishCookieOven);
            LocalNotificationCancel(LOCALPUSHTYPE.FeedBackCookieOven);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _AllLocalNotificationCancel();
        }


    }
    public static void GCMPushSetting(bool isOn) {
        cls_lc.Call("SetGCMNotification", isOn);
    }
    public static void ParsePushSetting(bool isOn) {
    }
}
