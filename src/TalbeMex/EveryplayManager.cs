// Game video recording with Everyplay; uploading ends the recording and opens its sharing page with the given metadata.
namespace TalbeMex
{
	public class EveryplayManager
	{
		private static EveryplayManager _instance;
		public static EveryplayManager Instance {
			get {
				if (_instance == null)
					_instance = new EveryplayManager();
				return _instance;
			}
		}

		public void StartRecording()
		{
			Everyplay.StartRecording();
		}

		public void StopRecording()
		{
			Everyplay.StopRecording();
		}

		public bool IsRecording()
		{
			return Everyplay.IsRecording();
		}

		public void UploadEveryplay(string key, int value)
		{
			Everyplay.StopRecording();
			Everyplay.SetMetadata(key, value);
			Everyplay.ShowSharingModal();
		}

		public void OpenEveryPlay()
		{
			Everyplay.Show();
		}
	}
}
