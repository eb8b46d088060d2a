/// <summary>
/// Implemented by AIManager, which starts the next computer nation when one finishes.
/// </summary>
public interface IAINationController
{
    void IAINationControllerFinished(AINationController aiNationController);
}
