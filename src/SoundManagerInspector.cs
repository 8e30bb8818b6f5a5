/*
 * An inspector entry titled "SoundManager" whose text is read from the SoundManagerUI singleton's
 * dump on each access.
 */
using UnityEngine;

public class SoundManagerInspector : NikuDataInspector
{
	public override string title
	{
		get
		{
			return  "SoundManager";
		}
	}

	public override string configText
	{
		get
		{
			return Beltelio.Singleton<SoundManagerUI>.Instance.GetDumpText();
		}
	}
}
