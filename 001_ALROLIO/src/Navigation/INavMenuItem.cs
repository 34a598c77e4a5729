using System;
using System.Windows;
using ALROLIO.Constants;
using ALROLIO.UI.Common;

namespace ALROLIO.Navigation
{
	internal interface INavMenuItem
	{
		string Caption { get; set; }
		// для обеспечения навигации (представление и связанная с ней моделька)
		Type ViewType { get; }
		Type ViewModelType { get; }
		/// <summary>
		/// When true, the item needs an open client before use.
		/// </summary>
		bool IsClientRequired { get; set; }
	}
}
