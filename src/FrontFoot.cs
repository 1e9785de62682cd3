public enum FrontFoot {
	LeftFootFront,
	RightFootFront
}
