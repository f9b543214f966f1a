/*
 * Exposes the manager's external applications through WPF's default collection view, filtered to
 * visible items. The view is refreshed whenever the collection changes or any item raises
 * `PropertyChanged`. `ActivateCommand` passes the bound application to the manager.
 */
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Services.Models;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Unity;
using Unity.Resolution;

namespace RALDATIA.Player.ExternalApplicationsTaskBar
{
    public class ExternalApplicationsTaskBarViewModel
    {
        private readonly IExternalApplicationsManager _externalApplicationsManager;

        public ExternalApplicationsTaskBarViewModel(IExternalApplicationsManager externalApplicationsManager)
        {
            _externalApplicationsManager = externalApplicationsManager;

            // The command parameter is the `ExternalApplication` from the binding.
            ActivateCommand = new DelegateCommand<ExternalApplication>(OnActivateCommand);

            // Items already present get the PropertyChanged handler here; applications added later
            // get it when the collection changes.
            foreach (object item in _externalApplicationsManager.ExternalApplications)
                ((ObservableObject)(ExternalApplication)item).PropertyChanged += OnExternalApplicationPropertyChanged;
            _externalApplicationsManager.ExternalApplications.CollectionChanged += OnExternalApplicationsCollectionChanged;

            // `GetDefaultView` returns the same view for the same source, so the filter set here
            // also applies to the `ExternalApplications` property.
            ICollectionView view = CollectionViewSource.GetDefaultView(_externalApplicationsManager.ExternalApplications);
            view.Filter = p => Filter((ExternalApplication)p);
        }

        /// <summary>
        /// `Refresh` re-runs the filter over the whole collection.
        /// </summary>
        private void OnExternalApplicationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                    ((ExternalApplication)item).PropertyChanged += OnExternalApplicationPropertyChanged;
            }

            ExternalApplications.Refresh();
        }

        /// <summary>
        /// Any property change, not only `Visible`, refreshes the view. The refresh runs
        /// synchronously on the UI dispatcher.
        /// </summary>
        private void OnExternalApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() => ExternalApplications.Refresh());
        }


        public ICollectionView ExternalApplications => CollectionViewSource.GetDefaultView(_externalApplicationsManager.ExternalApplications);

        public ICommand ActivateCommand { get; }
        private void OnActivateCommand(ExternalApplication application)
        {
            _externalApplicationsManager.ActivateApplication(application);
        }

        /// <summary>
        /// A hidden application stays out of the view until `Visible` changes and the property
        /// handler refreshes it.
        /// </summary>
        private bool Filter(ExternalApplication item)
        {
            return item.Visible;
        }
    }
}
