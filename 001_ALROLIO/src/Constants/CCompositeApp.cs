namespace ALROLIO.Constants
{
	/// <summary>
	/// Constants from CompositeApp
	/// </summary>
	public class CCompositeApp
	{
		#region Пользовательские регионы в ButtonsControlRegion

		/// <summary>
		/// Region names are matched by exact string, so changing this value breaks placement into
		/// the region.
		/// </summary>
		public const string ButtonsControlRegion = "ButtonsControlRegion";

		#endregion
	}
}
