public enum DeathType
{
	none,
	car,
	explosion,
	sniper,
	water,
	minigame
}
