/*
 * Declares creating and closing a keyboard per caller type, either general or check-in.
 */
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IKeyboardCallerCheckService
{
    void Create(CreateKeyboardDto dto, KeyboardCallerType callerType);
    void Close(KeyboardCallerType callerType);
}
