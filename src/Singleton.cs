/// <summary>
/// Lazily creates one shared instance of a plain class T on the first read of Instance; concurrent
/// first reads are serialized on lockObject, and the second check skips creation if another thread
/// already built it.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    private static T instance;

    protected static readonly object lockObject = new object();

    public static T Instance
	{
		get
		{
            if (instance == null)
            {
                lock (lockObject)
                {
                    if (instance == null)
                        instance = new T();
                }
            }
            return instance;
        }
		
	}

	protected Singleton()
	{

	}

}
