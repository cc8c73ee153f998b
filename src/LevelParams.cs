/// <summary>
/// Plain data for a level: its time in seconds, its bag count and its wave count.
/// </summary>
public class LevelParams
{
	public int seconds;
	public int bags;
	public int waves;
}
