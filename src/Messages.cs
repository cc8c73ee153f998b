/// <summary>
/// Message names; TakeGrenade is the only one.
/// </summary>
public enum Messages
{
	TakeGrenade
}
