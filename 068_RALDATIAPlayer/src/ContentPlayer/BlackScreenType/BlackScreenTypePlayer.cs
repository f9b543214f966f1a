namespace RALDATIA.Player.ContentPlayer.BlackScreenType
{
    using System;
    using System.Collections.Generic;
    using RALDATIA.Agent.Shared.Interfaces;
    using RALDATIA.Player.ContentPlayer.PlaylistType;
    using GalraNo.Common.Domain.Enums;

    /// <summary>
    /// The black screen type player.
    /// </summary>
    public class BlackScreenTypePlayer : BasePlayer
    {
        /// <summary>
        /// These fields are static, so the throttling is shared by all black screen players.
        /// </summary>
        private static DateTime PrevDateTimePlayLogged = DateTime.MinValue;
        private static int PlayLogSkippedTime = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="BlackScreenTypePlayer"/> class.
        /// </summary>
        /// <param name="fileRepository">
        /// The file repository.
        /// </param>
        /// <param name="historyService">
        /// The history Service.
        /// </param>
        public BlackScreenTypePlayer(IFilesRepository fileRepository, IHistoryService historyService)
            : base(fileRepository, historyService, NLog.LogManager.GetCurrentClassLogger())
        {
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        public override IEnumerable<ContentType> ContentType => Array.Empty<ContentType>();

        /// <summary>
        /// Gets the template key.
        /// </summary>
        public override string TemplateKey => "BlackScreenTypePlayer";

        /// <inheritdoc/>
        protected override void InitInternal(string contentPath)
        {
        }

        /// <inheritdoc/>
        protected override void DeInit()
        {
        }

        /// <inheritdoc/>
        protected override void PlayInternal()
        {
        }

        /// <inheritdoc/>
        protected override void StopInternal()
        {
        }

        /// <inheritdoc/>
        protected override void InitPreview()
        {
        }

        /// <summary>
        /// A call within 2 seconds of the previous call is only counted and moves the window
        /// forward. Calls that keep arriving less than 2 seconds apart are never logged until a gap
        /// of at least 2 seconds occurs.
        /// </summary>
        protected override void LogPlay()
        {
            PlayLogSkippedTime++;
            if ((DateTime.Now - PrevDateTimePlayLogged).TotalSeconds < 2)
            {
                PrevDateTimePlayLogged = DateTime.Now;
                return;
            }

            PrevDateTimePlayLogged = DateTime.Now;
            this.Logger.Trace(PlayLogSkippedTime == 1 ? "Play" : $"Play call {PlayLogSkippedTime} times");
            PlayLogSkippedTime = 0;
        }

        /// <summary>
        /// Init logging is suppressed within 2 seconds of the last Play call, using the same shared
        /// timestamp.
        /// </summary>
        protected override void LogInit(Guid contentId)
        {
            if ((DateTime.Now - PrevDateTimePlayLogged).TotalSeconds < 2)
            {
                return;
            }

            this.Logger.Trace($"Init contentId {contentId}");
        }
    }
}
