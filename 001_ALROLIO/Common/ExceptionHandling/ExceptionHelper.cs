using System;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Logging;

namespace ALROLIO.Common.ExceptionHandling
{
	public interface IUiExceptionHandler
	{
		void HandleUiNotify(Exception ex);
	}

	public static class ExceptionHelper
	{
		public static IUiExceptionHandler UiExceptionHandler { get; set; }

		/// <summary>
		/// Logs the exception and shows it through the UI handler, when one is set.
		/// </summary>
		public static void HandleUiNotify(Exception ex)
		{
			HandleLog(ex);
			UiExceptionHandler?.HandleUiNotify(ex);
		}

		/// <summary>
		/// Logs the exception and throws a BlException with the given message in its place.
		/// </summary>
		public static void HandleBlRethrow(Exception ex, string message)
		{
			HandleLog(ex);
			throw new BlException(message, ex);
		}

		public static void HandleLog(Exception ex)
		{
			Logger.LogMessage(ex.ToString());
		}
	}
}
