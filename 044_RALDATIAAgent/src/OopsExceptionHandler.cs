/*
 * Shows an error view at most once for an exception, resolving ExceptionViewModel from the Unity
 * container with the exception passed as parameter "ex", then ends the process with exit code 1;
 * null or later exceptions are ignored.
 */
using RALDATIA.Agent.ViewModels;
using Unity;
using Unity.Resolution;

namespace RALDATIA.Agent;

public static class OopsExceptionHandler
{
    private static bool _isAlreadyShowed;

    public static void HandleException(Exception ex, IUnityContainer container)
    {
        if (ex == null || _isAlreadyShowed)
        {
            return;
        }

        _isAlreadyShowed = true;
        var exceptionViewModel = container.Resolve<ExceptionViewModel>(new ParameterOverride("ex", ex));
        exceptionViewModel.Show();
        Environment.Exit(1);
    }
}
