/*
 * Shows dialog windows on the WPF UI thread, resolving them by registered name from the Unity
 * container. SetPlayerWindow has to be called before ShowUserInactivityWindow; until then no
 * dialog is shown and OkClicked is returned. The loading window is shown modelessly and returned
 * so the caller controls its lifetime by disposing it.
 */
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.UI.Common;
using RALDATIA.Player.UserInactivityTimeOut;
using System;
using System.Threading;
using System.Windows;
using Unity;

namespace RALDATIA.Agent.Services;

/// <inheritdoc />
public class PopupWindowManager : IPopupWindowManager
{
    private readonly IUnityContainer _unityContainer;
    private IWindow _playerWindow;

    /// <inheritdoc />
    public PopupWindowManager(IUnityContainer unityContainer)
    {
        _unityContainer = unityContainer;
    }

    /// <inheritdoc />
    public CloseAction ShowUserInactivityWindow(ShowUserInactivityWindowDto data, CancellationToken cancellationToken)
    {
        if (_playerWindow == null)
        {
            // Without a player window there is no owner for the dialog, so the call reports
            // OkClicked as if the user confirmed.
            return CloseAction.OkClicked;
        }
        
        var action = CloseAction.OkClicked;

        // Dispatcher.Invoke blocks the caller until the modal dialog closes, so the action
        // returned below reflects the user's choice.
        Application.Current.Dispatcher.Invoke(() =>
        {
            var window = _unityContainer.Resolve<IWindow>("UserInactivityTimeOutWindow");
            window.WindowOwner = _playerWindow;

            var viewModel = ((UserInactivityTimeOutWindow)window).ViewModel;
            
            viewModel.Init(data, cancellationToken);
            // Only a true dialog result uses the view model's action; false or null counts as
            // Close.
            action = window.ShowDialog() == true ? viewModel.CloseAction : CloseAction.Close;
        });

        return action;
    }

    /// <inheritdoc />
    public void SetPlayerWindow(IWindow window)
    {
        _playerWindow = window;
    }

    /// <inheritdoc />
    public IDisposable ShowLoadingWindow(IWindow parentWindow)
    {
        IAutoCloseWindow loadingWindow = null;

        Application.Current.Dispatcher.Invoke(() =>
        {
            loadingWindow = _unityContainer.Resolve<IAutoCloseWindow>("LoadingWindow");
            loadingWindow.WindowOwner = parentWindow;
            loadingWindow.Show();
        });

        // Invoke has completed by now, so the window is already shown when returned.
        return loadingWindow;
    }
}
