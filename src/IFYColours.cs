/// <summary>
/// Player colours. X is the first member, so it is the default value of an unset field of this
/// type.
/// </summary>
public enum IFYColours {
	X,
	Yellow,
	Blue,
	Red
}
