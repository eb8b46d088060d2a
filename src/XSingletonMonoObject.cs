using UnityEngine;

/// <summary>
/// One script of type T, made once on an object of its own that is kept across scene loads.
/// </summary>
public class XSingletonMonoObject<T> : XMonoObject where T : XSingletonMonoObject<T>
{
    private static XSingletonMonoObject<T> instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<T>();
            }
            return (T)instance;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        instance = this;
    }

    /// <summary>
    /// Does nothing itself; reaching Instance makes the object.
    /// </summary>
    public void WakeUp()
    {
    }
}
