[System.Serializable]
public struct SL_Options
{
	public Controls controls;
	public bool fps60;
	public bool music;
	public bool sound;
	public bool dpad;
	public bool dpadImplicit;
	public bool replayKit;
}
