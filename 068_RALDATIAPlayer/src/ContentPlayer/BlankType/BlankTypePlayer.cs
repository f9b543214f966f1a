namespace RALDATIA.Player.ContentPlayer.BlankType
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using RALDATIA.Agent.Shared.Interfaces;
    using RALDATIA.Player.ContentPlayer.PlaylistType;
    using GalraNo.Common.Domain.Enums;

    /// <summary>
    /// The blank type player.
    /// </summary>
    public class BlankTypePlayer : BasePlayer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BlankTypePlayer"/> class.
        /// </summary>
        /// <param name="fileRepository">
        /// The file repository.
        /// </param>
        /// <param name="historyService">
        /// The history Service.
        /// </param>
        public BlankTypePlayer(IFilesRepository fileRepository, IHistoryService historyService)
            : base(fileRepository, historyService, NLog.LogManager.GetCurrentClassLogger())
        {
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        public override IEnumerable<ContentType> ContentType => new[] { GalraNo.Common.Domain.Enums.ContentType.Image };

        /// <summary>
        /// Gets the template key.
        /// </summary>
        public override string TemplateKey => "BlankContentTypePlayer";

        /// <summary>
        /// Gets a value reflecting screen's orientation.
        /// </summary>
        public bool Orientation
        {
            get
            {
                // True (portrait) when the summed width of all screens is less than their summed
                // height. Two 1080x1920 screens give 2160 < 3840, so portrait. Two 1920x1080
                // screens give 3840 > 2160, so landscape.
                bool result = Screen.AllScreens.Sum(i => i.Bounds.Width) < Screen.AllScreens.Sum(i => i.Bounds.Height);
                return result;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets the blank image.
        /// </summary>
        public string BlankImage
        {
            get
            {
                if (this.Orientation)
                {
                    return @"/RALDATIA.ContentPlayer;Component/Resources/Portrait.png";
                }
                else
                {
                    return @"/RALDATIA.ContentPlayer;Component/Resources/Landscape.png";
                }
            }
        }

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
    }
}
