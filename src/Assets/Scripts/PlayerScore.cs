/// <summary>
/// One competitor's round result: name, avatar, two distances and score from the constructor, with
/// position and unique_id set afterwards.
/// </summary>
public class PlayerScore
{
	public string playerName;
	public string avatar;
	public float dist1;
	public float dist2;
	public float score;
	public int position;
	public int unique_id;

	public PlayerScore (string playerName, string avatar, float dist1, float dist2, float score)
	{
		this.playerName = playerName;
		this.avatar = avatar;
		this.dist1 = dist1;
		this.dist2 = dist2;
		this.score = score;
	}
}
