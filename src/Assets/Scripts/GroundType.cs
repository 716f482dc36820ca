public enum GroundType
{
	None,
	Obstacle,
	Checkpoint,
	Water,
	Bridge,
	MovingBridge
}
