/*
 * Registers menu entries that pair view and view-model types, both of which need parameterless
 * constructors, and selects an entry by group and item name.
 */
using ALROLIO.Constants;
using ALROLIO.UI.Common;

namespace ALROLIO.Navigation
{
	public interface INavigationService
	{
		void AddMenuItem<TView, TViewModel>(
			NavMenuItemData<TView, TViewModel> itemData)
			where TView : FunctionalityView, new()
			where TViewModel : ViewModel, new();

		void SetCurrentMenuItem(string groupName, string itemName);
	}
}
