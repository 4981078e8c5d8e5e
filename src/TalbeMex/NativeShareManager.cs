// Shares a text through the Android share sheet.
namespace TalbeMex
{
	public class NativeShareManager
	{
		private static NativeShareManager _instance;
		public static NativeShareManager Instance {
			get {
				if (_instance == null)
					_instance = new NativeShareManager();
				return _instance;
			}
		}

		public void ShareMedia(string title, string message)
		{
			AndroidSocialGate.StartShareIntent(title, message);
		}
	}
}
