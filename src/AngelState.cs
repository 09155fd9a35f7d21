public enum AngelState {
	APPEAR,
	IDLE,
	DISAPPEAR
}
