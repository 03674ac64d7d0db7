/// <summary>
/// The player's stored choices.
/// </summary>
public static class LocalDB
{
	/// <summary>
	/// The selected mount, an index into Global.motos.
	/// </summary>
	public static int selectCar;
	/// <summary>
	/// Steering sensitivity; MotoControl scales steering by twice it, so 0.5 leaves it unscaled.
	/// </summary>
	public static float gravitySensor = 0.5f;
}
