/// <summary>
/// Enumerates two application variants; each name joins two parts with an underscore.
/// </summary>
public enum AppType
{
	GooglePlay_iOsFree,
	Amazon_iOsFull
}
