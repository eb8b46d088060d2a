/// <summary>
/// Made by AINationController at the start of its turn; the evasion tiles themselves are kept by
/// each unit's AIBattleUnitController.
/// </summary>
public class AIEvasionTileInfoGroup
{
}
