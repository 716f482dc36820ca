public enum PowerUp
{
	FasterDefus,
	BombMalfunction,
	Magnet,
	MoreMoneyCoins,
	MoreTimeCoins,
	GrenadierSlowdown,
	SniperSlowdown,
	TaserSlowdown,
	DroneSlowdown,
	LongerStun,
	EasierMiniGames
}
