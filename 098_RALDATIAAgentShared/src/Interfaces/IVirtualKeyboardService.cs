/*
 * Drives an on-screen keyboard: Create passes initial settings, and later calls change theme,
 * language, visibility and input focus per window id. OnClosed and OnExited report closing and
 * process exit.
 */
using System;

using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    public interface IVirtualKeyboardService
    {
        event EventHandler OnClosed;

        event EventHandler OnExited;

        void Create(CreateKeyboardDto dto);

        void SetTheme(KeyboardThemeDto theme);

        void Close();

        void Open();

        void Hide();

        void SetLanguage(string lang);

        void InputActive(int windowId, bool active, bool focused);

        void FocusChanged(int windowId);

        void CloseByExternalEvent();
    }
}
