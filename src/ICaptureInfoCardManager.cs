/// <summary>
/// Listener told when a capture info card has been closed.
/// </summary>
public interface ICaptureInfoCardManager : IXEventListener
{
    void ICaptureInfoCardManager_Closed();
}
