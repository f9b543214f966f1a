/*
 * Contract every bot command meets: a static name and factory, a context id, and Run.
 */
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public interface IBotCommand
{
	static abstract string TransferName { get; }

	static abstract IBotCommand Create(IUnityContainer container, string data);

	string ContextId { get; }

	Task<string> Run(CancellationToken cancellationToken);
}
