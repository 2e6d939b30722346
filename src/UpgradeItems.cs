/// <summary>
/// Shop items; the shop table rows and the purchase SKUs (two per item) follow this order.
/// </summary>
public enum UpgradeItems {
	Goggles,
	Cap,
	Suits
}
