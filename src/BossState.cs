public enum BossState {
	APPEAR,
	IDLE,
	APSAT,
	ATTACK1,
	ATTACK2,
	LUIVE
}
