using System;

namespace RALDATIA.UI.Common
{
    /// <summary>
    /// A window that closes when it is disposed.
    /// </summary>
    public interface IAutoCloseWindow : IWindow, IDisposable
    {
    }
}
