/*
 * Holds two editor-assigned sprites and exposes them through Current, which is set on awake.
 */
using UnityEngine;

public class XLibraryResourceHoler : XMonoObject 
{
    public static XLibraryResourceHoler Current;

    public Sprite whiteImage;
    public Sprite whiteLine;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
    }
}
