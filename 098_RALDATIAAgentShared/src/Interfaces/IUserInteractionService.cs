/*
 * Watches user input on demand, raising MouseClick and giving a snapshot through
 * GetUserInteractionInfo.
 */
using System;

using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    public interface IUserInteractionService
    {
        event EventHandler<MouseInteractionArgs> MouseClick;

        void StartWatch();

        void StopWatch();

        UserInteractionInfo GetUserInteractionInfo();
    }
}
