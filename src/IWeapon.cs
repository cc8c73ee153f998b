/// <summary>
/// A weapon exposes a string identifier and an integer price.
/// </summary>
public interface IWeapon
{
	string weaponID { get; }
	int price { get; }
}
