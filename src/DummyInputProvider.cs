/*
 * A do-nothing IInputProvider that the sandbox contexts install in place of the real provider
 * while active: it reports smash wait as true, no arrow drag, zero mouse positions and no smash
 * status, and ignores every command.
 */
using UnityEngine;

public class DummyInputProvider : IInputProvider
{
	public bool ChkSmashWait()
	{
		return true;
	}
	
	public bool GetArrowPoint(ref Vector2 vectorStart, ref Vector2 vectorEnd)
	{
		return false;
	}
	
	public Vector2 GetMouseNow()
	{
		return new Vector2();
	}
	
	public Vector2 GetMouseNowKKD()
	{
		return new Vector2();
	}
	
	public bool GetSmashSts()
	{
		return false;
	}
	
	public void Init()
	{
	}
	
	public void ReqSmash()
	{
	}
	
	public void Update()
	{
	}
	
	public void WaitSmash()
	{
	}
}
