/*
 * Plays module content as a web page served from the player's base URL, which GetUrl builds from
 * the content id and an optional string parameter. For the EReceptionist plugin the page is
 * reloaded whenever the device info manager reports changed event solution settings. Each play
 * resets the module's liveness mark and starts a background loop that waits the configured timeout
 * and refreshes the web control if the module has not reported itself alive. The loop repeats
 * until the module is alive or the play is stopped. The settings subscription made in the
 * constructor is removed in DeInit.
 */
namespace RALDATIA.Player.ContentPlayer.ModuleType
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Media;
    using Agent.Shared.Interfaces;
    using Common;
    using Common.Extensions;
    using RALDATIA.Player.ContentPlayer.PlaylistType;
    using RALDATIA.Player.ContentPlayer.WebType;
    using RALDATIA.Player.Helpers;
    using GalraNo.Common.Constants;
    using GalraNo.Common.Domain.Enums;

    /// <summary>
    /// The module type player.
    /// </summary>
    public class ModuleTypePlayer : WebTypePlayer
    {
        private readonly PlayerHelper _playerHelper;
        private readonly IDeviceInfoManager _deviceInfoManager;
        private readonly ILivenessService _livenessService;
        private readonly TimeSpan _modulesLivenessTimeOut;
        private string _contentParameter;
        private CancellationTokenSource _livenessCheckCancellationTokenSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleTypePlayer"/> class.
        /// </summary>
        /// <param name="fileRepository">
        /// The file repository.
        /// </param>
        /// <param name="historyService">
        /// The history Service.
        /// </param>
        /// <param name="playerHelper">
        /// The player Helper.
        /// </param>
        /// <param name="deviceInfoManager">
        /// The device info manager.
        /// </param>
        /// <param name="deviceInfoProvider">
        /// The device info provider.
        /// </param>
        /// <param name="virtualKeyboardService">
        /// The virtual keyboard service.
        /// </param>
        /// <param name="livenessService">
        /// The module liveness service.
        /// </param>
        /// <param name="appSettingsProvider">
        /// The app settings provider.
        /// </param>
        public ModuleTypePlayer(IFilesRepository fileRepository, IHistoryService historyService, PlayerHelper playerHelper, IDeviceInfoManager deviceInfoManager,
            IDeviceInfoProvider deviceInfoProvider, IVirtualKeyboardService virtualKeyboardService, ILivenessService livenessService, IAppSettingsProvider appSettingsProvider)
            : base(fileRepository, historyService, deviceInfoProvider, virtualKeyboardService, NLog.LogManager.GetCurrentClassLogger())
        {
            this._playerHelper = playerHelper;
            this._deviceInfoManager = deviceInfoManager;
            this._livenessService = livenessService;
            this._deviceInfoManager.EventSolutionSettingsUpdated += this.OnEventSolutionSettingsUpdated;
            // Two minutes is the fallback passed along with the setting key.
            this._modulesLivenessTimeOut = appSettingsProvider.GetValueOrDefault("Player.ModulesLivenessTimeOut", TimeSpan.FromMinutes(2));
            this.AudioVolume = 1;
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        public override IEnumerable<ContentType> ContentType => new[] { GalraNo.Common.Domain.Enums.ContentType.Module };

        /// <summary>
        /// The init.
        /// </summary>
        /// <param name="contentId">
        /// The content id.
        /// </param>
        /// <param name="parentPlayer">
        /// The parent player.
        /// </param>
        /// <param name="contentData">
        /// The content data.
        /// </param>
        /// <param name="background">
        /// The background.
        /// </param>
        /// <param name="stretch">
        /// The stretch.
        /// </param>
        public override void Init(Guid contentId, BasePlayer parentPlayer, object contentData = null, SolidColorBrush background = null, Stretch stretch = Stretch.None)
        {
            // Only string content data is kept; anything else leaves the parameter null. It is
            // stored so that a settings reload can rebuild the same URL.
            this._contentParameter = contentData as string;
            // Goes through InitBase and then InitInternal with the module URL in place of a
            // content path, followed by InitPreview.
            this.InitBase(contentId, parentPlayer, background, stretch);
            this.InitInternal(this.GetUrl(contentId, this._contentParameter));
            this.InitPreview();
        }

        private string GetUrl(Guid contentId, string parameter)
        {
            string modulePath = string.Empty;

            // Only EReceptionist gets a path; other module ids load the base URL followed by a
            // single slash.
            if (contentId == PluginsIds.EReceptionist)
            {
                modulePath = "check-in/";
                if (!string.IsNullOrEmpty(parameter))
                {
                    // For example, parameter "desk1" gives base +
                    // "/check-in/?contentParameter=desk1", while a null or empty parameter gives
                    // base + "/check-in/"; the parameter is appended as it is.
                    modulePath += "?contentParameter=" + parameter;
                }
            }

            return this._playerHelper.GetBaseUrl() + "/" + modulePath;
        }

        private void OnEventSolutionSettingsUpdated(object sender, EventArgs e)
        {
            // Other modules ignore settings changes.
            if (this.ContentId == PluginsIds.EReceptionist)
            {
                this.Logger.Info("Event solution setting were changed, reload content");

                this.WebControl.LoadUrl(this.GetUrl(this.ContentId, this._contentParameter), true);
            }
        }

        /// <inheritdoc/>
        protected override void DeInit()
        {
            // Removes the subscription made in the constructor before the base web player does its
            // own cleanup.
            this._deviceInfoManager.EventSolutionSettingsUpdated -= this.OnEventSolutionSettingsUpdated;
            base.DeInit();
        }

        /// <inheritdoc/>
        protected override void PlayInternal()
        {
            // The reset happens before the page starts, so only an alive report sent during this
            // play ends the checks.
            this._livenessService.ResetAlive(PluginNamesMapper.Map(this.ContentId));

            base.PlayInternal();

            // A loop left from an earlier play is cancelled and its source disposed before the new
            // one is created, so the earlier loop stops at its next check and only the newest
            // keeps refreshing.
            this._livenessCheckCancellationTokenSource?.Cancel();
            this._livenessCheckCancellationTokenSource?.Dispose();
            this._livenessCheckCancellationTokenSource = new CancellationTokenSource();
            // The task is not awaited, so failures inside the loop are not observed here.
            _ = Task.Run(() => this.CheckLiveness(this._livenessCheckCancellationTokenSource.Token));
        }

        /// <inheritdoc/>
        protected override void StopInternal()
        {
            // Cancelling ends the loop at its next check; clearing the field makes the next play
            // start with a fresh source.
            this._livenessCheckCancellationTokenSource?.Cancel();
            this._livenessCheckCancellationTokenSource = null;
            base.StopInternal();
        }

        private async Task CheckLiveness(CancellationToken cancellationToken)
        {
            while (true)
            {
                // With the two-minute fallback, a module that never reports alive is refreshed at
                // about 2, 4, 6 minutes and so on.
                await this._modulesLivenessTimeOut.DelayWithTry(cancellationToken);

                // This explicit check after the wait is what ends the loop once Stop or a new play
                // cancels the token.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Once the module is alive, checking stops for the rest of this play; a later hang
                // goes undetected until the next play.
                if (this._livenessService.IsAlive(PluginNamesMapper.Map(this.ContentId)))
                {
                    this.Logger.Info("Module is alive. Stop checks.");
                    return;
                }

                this.Logger.Warn("Module is NOT alive. Reload.");
                this.WebControl.RefreshCommand.Execute(null);
            }
        }
    }
}
