public enum Currency
{
	coins,
	money,
	free,
	video,
	none
}
