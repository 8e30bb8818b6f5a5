// Stand-in for the native dialog plugin: keeps the dialog's texts; no dialog is shown, so no button is pressed.
using System;

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		this.title = title; this.message = message; this.yes = yes; this.no = no;
	}

	public string title { get; private set; }
	public string message { get; private set; }
	public string yes { get; private set; }
	public string no { get; private set; }
	public event Action<MNDialogResult> OnComplete;
}
