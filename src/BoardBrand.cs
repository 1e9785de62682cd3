public enum BoardBrand {
	toymachine,
	girl,
	real,
	foundation,
	zero,
	baker,
	deathwish,
	dgk,
	revive
}
