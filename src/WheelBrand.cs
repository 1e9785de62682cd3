public enum WheelBrand {
	none,
	pig,
	spitfire,
	gold,
	force
}
