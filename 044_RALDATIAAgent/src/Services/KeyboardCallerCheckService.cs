/*
 * Forwards requests to create and close the keyboard, and lets only the caller that first created
 * the keyboard close it.
 */
using System;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Services;

public class KeyboardCallerCheckService : IKeyboardCallerCheckService
{
    private readonly IVirtualKeyboardService _virtualKeyboard;

    private KeyboardCallerType _firstCreateCallerType;
    private bool _created;

    public KeyboardCallerCheckService(IVirtualKeyboardService virtualKeyboard)
    {
        _virtualKeyboard = virtualKeyboard;
        // Both closing and exiting clear the created flag, so the next Create records a new owner.
        _virtualKeyboard.OnClosed += OnKeyboardOnClosed;
        _virtualKeyboard.OnExited += OnKeyboardOnClosed;
    }

    private void OnKeyboardOnClosed(object sender, EventArgs e)
    {
        _created = false;
    }

    public void Create(CreateKeyboardDto dto, KeyboardCallerType callerType)
    {
        if (!_created)
        {
            _created = true;
            _firstCreateCallerType = callerType;
        }

        // Later creates by other callers still reach the keyboard but do not change the owner.
        _virtualKeyboard.Create(dto);
    }

    public void Close(KeyboardCallerType callerType)
    {
        // Before any Create the owner is the enum's default value, and after a close the previous
        // owner stays stored until the next Create.
        if (_firstCreateCallerType != callerType)
        {
            return;
        }

        _virtualKeyboard.Close();
    }
}
