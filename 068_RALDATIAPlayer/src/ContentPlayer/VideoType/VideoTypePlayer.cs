/*
 * Video player that only holds state for its template: the file path set by Init and a Playing
 * flag that turns true on Show. Playback therefore starts when the player is shown, not when Play
 * is called. Stop and Dispose clear both values. Each construction also writes media player
 * settings under the current user's registry key.
 */
using System.Windows;
using System.Windows.Media;
using RALDATIA.Player.Helpers;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Player.Interfaces;
using Microsoft.Win32;

namespace RALDATIA.Player.ContentPlayer.VideoType
{
    public class VideoTypePlayer : BasePlayer, IAudioSupported
    {
        private string _fileName;
        private bool _playing;
        private double _audioVolume;

        public VideoTypePlayer(IFilesRepository fileRepository, IHistoryService historyService)
            : base(fileRepository, historyService, NLog.LogManager.GetCurrentClassLogger())
        {
            // Runs once per player instance and creates the registry key if it is missing.
            TuneMediaElement();

            Playing = false;
        }

        public override string TemplateKey => "VideoContentTypePlayer";


        public override System.Collections.Generic.IEnumerable<GalraNo.Common.Domain.Enums.ContentType> ContentType
        {
            get => new[]
                   {
                       GalraNo.Common.Domain.Enums.ContentType.Video
                   };
        }

        public string FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        public bool Playing
        {
            get => _playing;
            set => SetProperty(ref _playing, value);
        }

        public double AudioVolume
        {
            get => _audioVolume;
            set => SetProperty(ref _audioVolume, value);
        }

        double IAudioSupported.OriginAudioVolume { get; set; }

        public static void TuneMediaElement()
        {
            // Turn MediaElement into a persisted Direct3D client
            var key =
                Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\MediaPlayer\Player\Extensions\.");

            // CreateSubKey can return null, in which case the settings are skipped.
            if (key != null)
            {
                key.SetValue("Permissions", 0x00000021);
                key.SetValue("Runtime", 0x00000001);
                key.Close();
            }
        }


        protected override void InitInternal(string contentPath)
        {
            // An empty path arrives here when the content file does not exist.
            FileName = contentPath;
        }

        protected override void DeInit()
        {
            FileName = string.Empty;
            Playing = false;
        }

        protected override void PlayInternal()
        {
        }

        protected override void StopInternal()
        {
            FileName = string.Empty;
            Playing = false;
        }

        protected override void InitPreview()
        {
        }

        public override void Show()
        {
            base.Show();

            // Runs after base.Show, so a deferred history start is reported before playback
            // begins.
            Playing = true;
        }
    }
}
