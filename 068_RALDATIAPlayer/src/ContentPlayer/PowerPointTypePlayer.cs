/*
 * Plays a presentation in its own window through an IPowerPoint instance created in the
 * constructor. Init opens the file and renders a preview sized to the primary screen into
 * ImageForTransition. Play shows that image while the presentation window stays hidden, and Show
 * reveals the presentation. The window handle comes from GetHandleForAttach, which starts the
 * slideshow inside the host and applies this player's audio volume to it. Dispose releases the
 * presentation.
 */
using RALDATIA.Player.ContentPlayer.PowerPoint;
using System;
using System.Windows;
using RALDATIA.Player.Helpers;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Player.Interfaces;

namespace RALDATIA.Player.ContentPlayer
{
    public class PowerPointTypePlayer : BaseHwndPlayer, IAudioSupported
    {
        private IPowerPoint _ppt;
        private double _audioVolume;

        public PowerPointTypePlayer(IFilesRepository fileRepository, IHistoryService historyService)
            : base(fileRepository, historyService, NLog.LogManager.GetCurrentClassLogger())
        {
            _ppt = new MSPowerPoint();
        }

        public override System.Collections.Generic.IEnumerable<GalraNo.Common.Domain.Enums.ContentType> ContentType
        {
            get => new[]
                   {
                       GalraNo.Common.Domain.Enums.ContentType.PowerPoint
                   };
        }

        public double AudioVolume
        {
            get => _audioVolume;
            set => SetProperty(ref _audioVolume, value);
        }

        double IAudioSupported.OriginAudioVolume { get; set; }

        protected override void DeInit()
        {
            _ppt.Dispose();
        }

        protected override void InitInternal(string contentPath)
        {
            // Receives an empty path when the content file does not exist.
            _ppt.Open(contentPath);
        }

        /// <summary>
        /// Do not use it for showing or hiding purpose
        /// </summary>
        public override IntPtr GetHandleForAttach(IntPtr host)
        {
            // A zero handle means nothing was started, so the volume step is skipped and zero is
            // returned to the caller.
            var handle = _ppt.Play(host);

            if (handle != IntPtr.Zero)
            {
                AudioHelper.SetProcessVolume(handle, AudioVolume);
            }

            return handle;

        }

        protected override void InitPreview()
        {
            ImageForTransition = _ppt.GetPreview(new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height));
        }

        protected override void PlayInternal()
        {
            // Until Show, only the preview image is visible and the presentation window stays
            // hidden.
            Visibility = Visibility.Collapsed;
            TransitionImageVisibility = Visibility.Visible;

            _ppt.Hide();
        }

        public override void Show()
        {
            // The base call reports the history start when it was deferred, then the presentation
            // window is shown.
            base.Show();

            _ppt?.Show();
        }

        protected override void StopInternal()
        {
        }
    }
}
