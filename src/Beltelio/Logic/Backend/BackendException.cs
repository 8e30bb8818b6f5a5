/*
 * An Exception subclass that carries only a message, handed to the base constructor.
 */
using System;

namespace Beltelio.Logic.Backend
{
	public class BackendException : Exception
	{
		public BackendException (String message) : base(message)
		{
		}
	}
}
