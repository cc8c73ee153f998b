/// <summary>
/// Lists the bonus kinds; minigun is its only value.
/// </summary>
public enum BonusType
{
	minigun
}
