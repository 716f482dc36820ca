public enum MiniGameType
{
	Fuses,
	CodeLock,
	DestroyChip,
	VoltageStabilization,
	CutWire
}
