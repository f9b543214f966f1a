/*
 * Shows image content by turning the content id into a file path bound through FileName or
 * GifFileName. InitInternal asks the file repository for the path and MIME type of ContentPlayId,
 * sends GIFs to GifFileName, converts SVGs to a PNG beside the source and passes other types
 * through unchanged. The constructor subscribes to release messages and download updates: a
 * release for this content clears both names, and an update re-runs InitInternal so the newly
 * downloaded path is shown. DeInit removes both subscriptions and clears the names.
 */
namespace RALDATIA.Player.ContentPlayer.ImageType
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Agent.Shared.Interfaces;
    using Common;
    using RALDATIA.Agent.GalraNoClient.Services;
    using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
    using RALDATIA.Common;
    using RALDATIA.Messages;
    using GalraNo.Common.Domain.Enums;
    using PubSub;
    using SharpVectors.Converters;
    using SharpVectors.Renderers.Wpf;
    using WpfAnimatedGif;

    /// <summary>
    /// The image player.
    /// </summary>
    public class ImageTypePlayer : BasePlayer
    {
        private readonly ISubscriber _subscriber;
        private readonly IDownloadService _downloadService;
        private string _fileName;
        private string _gifFileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTypePlayer"/> class.
        /// </summary>
        /// <param name="fileRepository">
        /// The file repository.
        /// </param>
        /// <param name="historyService">
        /// The history Service.
        /// </param>
        /// <param name="subscriber">
        /// The subscriber.
        /// </param>
        /// <param name="downloadService">
        /// The download service.
        /// </param>
        public ImageTypePlayer(IFilesRepository fileRepository, IHistoryService historyService, ISubscriber subscriber, IDownloadService downloadService)
            : base(fileRepository, historyService, NLog.LogManager.GetCurrentClassLogger())
        {
            this._subscriber = subscriber;
            this._downloadService = downloadService;
            // The returned value is discarded; the call is made on a new Image that is never
            // shown.
            ImageBehavior.GetIsAnimationLoaded(new System.Windows.Controls.Image());
            this._subscriber.Subscribe<ReleaseFileMessage>(this, this.OnReleaseFile);
            this._downloadService.ContentUpdated += this.OnDownloadServiceContentUpdated;
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        public override IEnumerable<ContentType> ContentType => new[] { GalraNo.Common.Domain.Enums.ContentType.Image };

        /// <summary>
        /// Gets the template key.
        /// </summary>
        public override string TemplateKey => "ImageContentTypePlayer";

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        public string FileName
        {
            get => this._fileName;
            // Set to an empty string by SetFileNameEmpty on release and DeInit.
            set => this.SetProperty(ref this._fileName, value, null, null, "FileName");
        }

        /// <summary>
        /// Gets or sets the name of the GIF file.
        /// </summary>
        public string GifFileName
        {
            get => this._gifFileName;
            set => this.SetProperty(ref this._gifFileName, value, null, null, "GifFileName");
        }

        /// <inheritdoc/>
        protected override void InitInternal(string contentPath)
        {
            // The contentPath argument is overwritten: the path always comes from the repository
            // for ContentPlayId, so callers can pass null.
            contentPath = this.FilesRepository.ResolvePath(this.ContentPlayId);
            string mime = this.FilesRepository.ResolveMimeType(this.ContentPlayId);
            this.SetFileName(contentPath, mime);
        }

        private void SetFileName(string fileName, string mime)
        {
            // Only one property is written per call; for example, a GIF sets GifFileName and
            // leaves FileName as it was.
            switch (mime)
            {
                case "image/gif":
                    this.GifFileName = fileName;
                    break;
                case "image/svg+xml":
                    // A failed conversion yields an empty FileName.
                    this.FileName = this.GetImageFileFromSvg(fileName);
                    break;
                default:
                    this.FileName = fileName;
                    break;
            }
        }

        private void SetFileNameEmpty()
        {
            this.GifFileName = string.Empty;
            this.FileName = string.Empty;
        }

        /// <inheritdoc/>
        protected override void DeInit()
        {
            this._downloadService.ContentUpdated -= this.OnDownloadServiceContentUpdated;
            this._subscriber.Unsubscribe<ReleaseFileMessage>(this, this.OnReleaseFile);

            this.SetFileNameEmpty();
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
        /// The get image file from svg.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The path to png if svg is correct.
        /// </returns>
        protected string GetImageFileFromSvg(string path)
        {
            try
            {
                // The PNG name keeps the full source name, so folder\logo.svg becomes
                // folder\logo.svg.png.
                var folder = Path.GetDirectoryName(path);
                var name = Path.GetFileName(path);
                var resultPath = Path.Combine(folder, name + ".png");

                // An existing PNG is reused without converting again, so a changed SVG at the same
                // path keeps the earlier rendering.
                if (File.Exists(resultPath))
                {
                    return resultPath;
                }

                var settings = new WpfDrawingSettings
                {
                    IncludeRuntime = true,
                    TextAsGeometry = false,
                };
                var converter = new ImageSvgConverter(settings);

                // PNG encoding matches the .png name built above.
                converter.EncoderType = ImageEncoderType.PngBitmap;

                converter.Convert(path, resultPath);
                return resultPath;
            }
            catch (Exception e)
            {
                // Any failure in path handling or conversion is logged and turned into an empty
                // path instead of an exception.
                this.Logger.Error(e, "Invalid svg file :" + path);
                return string.Empty;
            }
        }

        private void OnReleaseFile(ReleaseFileMessage message)
        {
            // Messages for other files are ignored.
            if (message.FileId == this.ContentPlayId)
            {
                this.Logger.Trace("Release content.");
                this.SetFileNameEmpty();
            }
        }

        private void OnDownloadServiceContentUpdated(object sender, ContentUpdatedEventArgs e)
        {
            // Updates for other content ids are ignored; the null argument is fine because
            // InitInternal resolves the path itself.
            if (e.ContentId == this.ContentPlayId)
            {
                this.Logger.Trace("Show downloaded content.");

                // HACK: Reinit to use actual path
                this.InitInternal(null);
            }
        }
    }
}
