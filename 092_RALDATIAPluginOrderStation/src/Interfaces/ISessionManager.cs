/*
 * Declares starting a session for a contact name, stopping it, and reading its message id.
 */
namespace RALDATIA.Plugin.OrderStation.Interfaces;

public interface ISessionManager
{
  #region Public methods and operators

  Task<bool> Start(string contactName);

  Task<bool> Stop();

  #endregion

  #region Public properties

  string? SessionMessageId { get; }

  #endregion
}
