/*
 * Exposes a CloseCommand that, when executed, asks the injected IScheduler to close priority
 * content.
 */
using System.Windows.Input;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.UI.Common;

namespace RALDATIA.Player.ClosePriorityContentButton
{
	public class ClosePriorityContentButtonViewModel
	{
		private readonly IScheduler _scheduler;

		public ClosePriorityContentButtonViewModel(IScheduler scheduler)
		{
			_scheduler = scheduler;
			CloseCommand = new DelegateCommand(OnCloseCommand);
		}

		public ICommand CloseCommand { get; }

		private void OnCloseCommand()
		{
			_scheduler.ClosePriorityContent();
		}
	}
}
