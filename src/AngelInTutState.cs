public enum AngelInTutState {
	APPEAR,
	IDLE,
	DISAPPEAR
}
