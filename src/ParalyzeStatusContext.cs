/*
 * Lets the tester set a status effect on any character. While active, real input is swapped for a
 * dummy provider and each of the first 20 character balls becomes tappable. A tap opens a window;
 * its result clears that ball's effects and, for a real choice, sets the chosen one for the chosen
 * turns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParalyzeStatusContext : BaseSandboxContext
{
	private IInputProvider realInputProvider;

	private List<string> paralyzeTypes;

	protected override void OnContextActivated()
	{
		realInputProvider = InputManager.inputProvider;
		InputManager.SetInputProvider(new DummyInputProvider());

		paralyzeTypes = new List<string>();
		paralyzeTypes.AddRange(System.Enum.GetNames(typeof(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)));
		// Index 0 becomes NONE and the last enum name is dropped, so entry k above 0 is the enum
		// name at k-1; names A, B, C give NONE, A, B.
		paralyzeTypes.Insert(0, "NONE");
		paralyzeTypes.RemoveAt(paralyzeTypes.Count - 1);
		
		for (var i=0; i<20; ++i)
		{
			var chrStatus = SeqBattle.GetChrStatus(i);
			chrStatus.chrBall.gameObject.AddComponent<TappableCharaBall>().OnTapped = OnCharaBallTapped;
		}
	}
	
	protected override void OnContextDeactivated()
	{
		InputManager.SetInputProvider(realInputProvider);
		
		for (var i=0; i<20; ++i)
		{
			var chrStatus = SeqBattle.GetChrStatus(i);
			chrStatus.chrBall.gameObject.RemoveComponents<TappableCharaBall>();
		}
		
		InputManager.ReqSmash();
	}

	void OnCharaBallTapped(ChrStatus chrStatus)
	{
		SandboxParalyzeStatusWindowScene.Open(paralyzeTypes, (selectedIndex, turnLeft) =>
		{
			chrStatus.chrBall.ClrBatStatusEffectAll();
			// Clearing comes first, so index 0 (NONE) or -1 (nothing chosen) leaves the ball with
			// no effect.
			if (selectedIndex > 0)
			{
				var selectedStatus = (NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)(int)System.Enum.Parse(typeof(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE), paralyzeTypes[selectedIndex]);
				chrStatus.chrBall.SetBatStatusEffect(selectedStatus, turnLeft);
			}
		});
	}
}
