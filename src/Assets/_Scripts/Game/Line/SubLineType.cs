public enum SubLineType
{
	None,
	Grass,
	Water,
	Road,
	Checkpoint
}
