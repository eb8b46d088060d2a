using System.Collections;

/// <summary>
/// Path searches whose result reaches the listener on a later frame.
/// </summary>
public class XAStarCoroutine : XSingletonMonoObject<XAStarCoroutine>
{
    /// <summary>
    /// The search itself is short, so it is done at once; secondsPerFrame, the time a frame may
    /// give it, is never used up.
    /// </summary>
    public void FindPath(IXAStarCoroutine listener, IXAStarNode start, IXAStarNode destination, float secondsPerFrame)
    {
        XAStarPath path = XSingletonMonoObject<XAStar>.Instance.FindPath(listener, start, destination);
        StartCoroutine(FindPathCoroutine(listener, path));
    }

    private IEnumerator FindPathCoroutine(IXAStarCoroutine listener, XAStarPath path)
    {
        yield return null;
        listener.FindPathFinished(path);
    }
}
