// The callback delegates of LCCallback and DataIOManager.
namespace WELROFEN {
    public delegate void LCCallbackOnFinish(bool isSuccess);

    public delegate void LCCallbackVoidFromFinish(LCCallbackOnFinish onFinish);

    public delegate void LCCallbackVoidFromVoid();

    public delegate bool LCCallbackBoolFromT<T>(T arg);
}
