/// <summary>
/// Records whether a weapon has been bought.
/// </summary>
public class WeaponParams
{
	public bool isBought;
}
