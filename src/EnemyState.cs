/// <summary>
/// AI state ids, plain ints so they serve as case labels and as Random.Range bounds. Each group
/// runs Idle, Walk, Chase in that order, so a range from Idle to Walk + 1 or Chase + 1 picks among
/// them. The BRO enemies that use numbers use the same ones (3 when dead).
/// </summary>
public static class EnemyState
{
	public const int EnemyStateIdle = 0;
	public const int EnemyStateWalk = 1;
	public const int EnemyStateChaseCurrentPlayer = 2;
	public const int EnemyStateStop = 3;

	public const int MSHumanEnemyIdle = 0;
	public const int MSHumanEnemyWalk = 1;
	public const int MSHumanEnemyChase = 2;
}
