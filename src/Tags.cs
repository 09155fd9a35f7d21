/// <summary>
/// The scene's tags.
/// </summary>
public class Tags {

	public const string playerTag = "Player";
	public const string heroAttack = "HeroAttack";
	public const string enemyTag = "Enemy";
	public const string boss12 = "Boss12";
	public const string boss3 = "Boss3";
	public const string gcTag = "GameController";

}
