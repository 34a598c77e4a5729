using System;
using System.Security.Principal;

namespace ALROLIO.Common
{
	public static class SecurityHelper
	{
		/// <summary>
		/// Threads of the application see the Windows user as their principal.
		/// </summary>
		public static void Initialize()
		{
			AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
		}
	}
}
