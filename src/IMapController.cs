/// <summary>
/// Listener told which tile was clicked on the map.
/// </summary>
public interface IMapController : IXEventListener
{
    void TileClicked(TileController tileController);
}
