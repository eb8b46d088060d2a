/// <summary>
/// Listener a battle unit calls once its move or its attack has finished.
/// </summary>
public interface IBattleUnitController : IXEventListener
{
    void IBattleUnitController_MoveFinished(BattleUnitController battleUnitController);
    void IBattleUnitController_AttackFinished(BattleUnitController battleUnitController);
}
