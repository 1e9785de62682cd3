public enum TruckBrand {
	none,
	venture,
	independent,
	theeve,
	thunder,
	orion
}
