/// <summary>
/// Called when a loading animation ends, with the userData given when it started.
/// </summary>
public interface ILoadingAnimationController
{
    void ILoadingAnimationControllerFinished(object userData);
}
