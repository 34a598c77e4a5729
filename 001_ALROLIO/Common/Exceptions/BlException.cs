using System;

namespace ALROLIO.Common.Exceptions
{
	/// <summary>
	/// A business-logic failure whose message is meant for the user.
	/// </summary>
	public class BlException : Exception
	{
		public BlException(string message) : base(message)
		{
		}

		public BlException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
