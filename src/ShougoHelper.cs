/// <summary>
/// The coliseum title (shougo) grade icons, which come in three sizes, each with its own atlas.
/// </summary>
public static class ShougoHelper
{
	public enum IconSize { S, M, L }
}
