// Marker interface of the popups (PopupForm); nothing calls through it.
public interface IPopup
{
}
