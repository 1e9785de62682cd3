public enum GripBrand {
	none,
	mob,
	shakejunt,
	brostyle,
	amgrip
}
