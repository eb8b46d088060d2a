/// <summary>
/// One attack the AI may make: the attacker moves to moveSource and attacks defender. evaluation
/// is the value of the damage dealt less that of the counterattack (see EvaulateAttackResult).
/// </summary>
public class AIBattleUnitAttackEvaluation
{
	public BattleUnitController attacker;
	public TileController moveSource;
	public BattleUnitController defender;
	public float evaluation;

	public AIBattleUnitAttackEvaluation (BattleUnitController attacker, TileController moveSource, BattleUnitController defender)
	{
		this.attacker = attacker;
		this.moveSource = moveSource;
		this.defender = defender;
		this.evaluation = attacker.EvaulateAttackResult (moveSource, defender, true);
	}
}
