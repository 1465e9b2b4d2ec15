/// <summary>
/// String constants naming the Default and Tutorial map character slot types.
/// </summary>
public class MapCharacterSlotType {
	public const string Default = "Default";
	public const string Tutorial = "Tutorial";
}
