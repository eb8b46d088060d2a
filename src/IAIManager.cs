/// <summary>
/// Listener told once AIManager has no computer nation left to play.
/// </summary>
public interface IAIManager : IXEventListener
{
    void AIManagerFinished();
}
