/// <summary>
/// Scene layers the game looks up by name (LayerMask.GetMask takes the member names).
/// </summary>
public enum Layer
{
	Player,
	EnemyPlayer,
}
