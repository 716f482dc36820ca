public enum Controls
{
	NONE,
	swipe,
	dpad_left,
	dpad_right
}
