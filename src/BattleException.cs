/*
 * Exception type that BattleLogger.LogException writes to the battle log.
 */
using System;

public class BattleException : Exception
{
	public BattleException()
	{
	}

	public BattleException( string message )
		: base( message )
	{
	}

	public BattleException( string message, Exception inner )
		: base( message, inner )
	{
	}
}
