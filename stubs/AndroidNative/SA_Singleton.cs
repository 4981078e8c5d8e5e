// Stands in for SA_Singleton of the Android Native plugin: one instance of T, made on first use.
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}
