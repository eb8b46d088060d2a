/// <summary>
/// Listener told when an AIBattleUnitController has finished its commanded action.
/// </summary>
public interface IAIBattleUnitController : IXEventListener
{
    void AIBattleUnitControllerFinished(AIBattleUnitController aiBattleUnitController);
}
