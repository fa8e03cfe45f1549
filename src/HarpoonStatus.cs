/// <summary>
/// Where the harpoon is: docked in its case, flying out, or coming back.
/// </summary>
public enum HarpoonStatus {
	IDLE,
	FIRED,
	RETURNING
}
