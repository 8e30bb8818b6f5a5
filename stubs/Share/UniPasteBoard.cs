// Stand-in for the clipboard plugin: keeps the text it is given.
public static class UniPasteBoard
{
	public static string clipBoardString { get; private set; }

	public static void setClipBoardString(string text) { clipBoardString = text; }
}
