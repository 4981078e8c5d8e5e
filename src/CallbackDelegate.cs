// The one-argument callback the popups, UtilFuncs movers and drains invoke when they finish.
public delegate void CallbackDelegate(object value);
