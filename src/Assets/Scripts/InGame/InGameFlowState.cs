/// <summary>
/// Phases of one in-game round, which InGameManager checks before allowing shots and taking
/// results.
/// </summary>
public enum InGameFlowState {
	Ready,
	FlyBullet,
	GameOver,
}
