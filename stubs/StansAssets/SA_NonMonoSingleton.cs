// Stand-in for Stan's Assets SA_NonMonoSingleton<T>: a lazily created plain-class singleton.
public abstract class SA_NonMonoSingleton<T> where T : class, new()
{
	private static T _instance;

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
