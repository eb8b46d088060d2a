/// <summary>
/// One instance of T, made on first use.
/// </summary>
public class XSingleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = new T();
            return instance;
        }
    }

    public static bool InstanceValid
    {
        get { return instance != null; }
    }
}
