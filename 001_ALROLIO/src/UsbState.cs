namespace ALROLIO
{
	/// <summary>
	/// Only Ok means a usable programming unit; both other states are failures.
	/// </summary>
	public enum UsbState
	{
		/// <summary>
		/// Programmiereinheit ist nicht angeschlossen.
		/// </summary>
		ProgstationNotDetected = 0,

		/// <summary>
		/// неверная Programmiereinheit (Winkel/Barcode..)
		/// </summary>
		WrongProgstation = 1,

		/// <summary>
		/// Правильная Programmiereinheit (Zeiterfassung..)
		/// </summary>
		Ok = 2
	}
}
