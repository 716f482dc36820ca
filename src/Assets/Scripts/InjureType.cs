public enum InjureType
{
	none,
	car,
	explosion,
	sniper,
	water,
	minigame
}
