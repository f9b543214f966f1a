/*
 * Base for players whose content is shown in a separate native window. It picks the window-hosting
 * template, starts collapsed, and leaves subclasses to return the window handle that gets embedded
 * under a given host handle.
 */
using System.Windows;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Player.ContentPlayer.HwndControl;
using NLog;

namespace RALDATIA.Player.ContentPlayer
{
    public abstract class BaseHwndPlayer : BasePlayer, IHwndSourceViewModel
    {
        public override string TemplateKey => "HwndSourceTemplate";

        public BaseHwndPlayer(IFilesRepository fileRepository, IHistoryService historyService, Logger logger) :
            base(fileRepository, historyService, logger)
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Do not use it for showing or hiding purpose
        /// </summary>
        public abstract nint GetHandleForAttach(nint host);
    }
}
