/*
 * Holds the text and image of one NavBar entry and ties it to a view type and view model type,
 * taken from the generic arguments, that setCurrentView resolves.
 */
using System;
using ALROLIO.UI.Common;

namespace ALROLIO.Navigation
{
    public class NavMenuItemData<TView, TViewModel>
        : INavMenuItem
        where TView : FunctionalityView, new()
        where TViewModel : ViewModel, new()
    {
        public NavMenuItemData()
        {
            // Entries need an initialized client unless the creator sets this to false.
            IsClientRequired = true;
        }

        public string GroupName { get; set; }

        public string ImageUri { get; set; }

        public string Caption { get; set; }

        public bool IsClientRequired { get; set; }

        public Type ViewType
        {
            get { return typeof(TView); }
        }

        public Type ViewModelType
        {
            get { return typeof(TViewModel); }
        }
    }
}
