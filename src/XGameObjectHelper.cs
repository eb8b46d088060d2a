using UnityEngine;

public static class XGameObjectHelper
{
    /// <summary>
    /// A new object with a RectTransform and a T, named after T.
    /// </summary>
    public static T NewObjectWithComponentTypeOf<T>() where T : Component
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        gameObject.AddComponent<RectTransform>();
        return gameObject.AddComponent<T>();
    }
}
