/*
 * One rectangle of a show board, holding the child player for that area and its bound geometry and
 * border. The constructor resolves the player from the area's content type. Init copies border and
 * stretch settings, initialises the player under the board's parent player and sets its audio
 * volume. Show, Play and Stop forward to the player, and Stop also disposes it. SetNewRect updates
 * the position and size that the view binds to.
 */
using System;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Player.ContentPlayer.PlaylistType;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using Unity;
using System.Windows.Media;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Player.Interfaces;

namespace RALDATIA.Player.ContentPlayer.ShowBoard
{
    public class ShowBoardArea : ObservableObject
    {
        private double _top;
        private double _left;
        private double _height;
        private double _width;
        private double _borderSize;
        private Brush _borderBrush;
        private bool _useBorder;
        private ShowBoardItem _area;

        private BasePlayer _player;

        public virtual void Init(BasePlayer parentPlayer, ContentPlayType contentPlayType, ShowBoardItem area, RALDATIA.Agent.Shared.Models.ShowBoard board)
        {
            UseBorder = area.UseBorder;
            BorderSize = area.BorderSize;
            var stretch = area.DisplayType.ToStretch();
            // The board's background color serves both as the border brush and as the player's
            // background.
            var background = new SolidColorBrush(board.BackgroundColor.ToColor());
            BorderBrush = background;

            object content = null;
            // Only web content gets inline content, taken from the "url" entry of
            // ContentProperties. Other types, and web areas without a url, pass null so BasePlayer
            // resolves a file by content id.
            if (area.ContentType == ContentType.Web)
            {
                if (area.ContentProperties != null && area.ContentProperties.TryGetValue("url", out var resUrl))
                {
                    content = resUrl;
                }
            }

            // A missing ContentId is passed as Guid.Empty.
            Player.Init(area.ContentId ?? Guid.Empty, parentPlayer, content, background, stretch);
            // The play type is set after Init, in time for the history start sent by Play or Show.
            Player.InitHistoryLogger(contentPlayType);

            if(Player is IAudioSupported audioSupported)
            {
                // Area volume is scaled by the audio volumes of the parent player's ancestors.
                // Example: area 0.6 under a parent whose own parent plays at 0.5 gives 0.3, and a
                // root parent leaves 0.6.
                audioSupported.AudioVolume = parentPlayer.CalcAudioVolume(area.AudioVolume);
            }
            
            _area = area;
        }

        public virtual void Show()
        {
            Player.Show();
        }

        public virtual void Play()
        {
            Player.Play();
        }

        public virtual void Stop()
        {
            // The player is disposed right after stopping, so the area cannot be played again
            // after Stop.
            Player.Stop();
            Player.Dispose();
        }

        public ShowBoardArea(IUnityContainer container, ContentType contentType)
        {
            // The player type is fixed here, and Init must run before Show or Play.
            Player = PlayersContentTypeExtensions.ResolvePlayer(container, contentType);
        }

        public ShowBoardItem ShowBoardItem
        {
            get => _area;
            set => SetProperty(ref _area, value);
        }

        public bool UseBorder
        {
            get => _useBorder;
            set => SetProperty(ref _useBorder, value);
        }

        public double BorderSize
        {
            // Reports 0 while borders are off, whatever size is stored.
            get => _useBorder? _borderSize:0;
            set => SetProperty(ref _borderSize, value);
        }

        public Brush BorderBrush
        {
            get => _borderBrush;
            set => SetProperty(ref _borderBrush, value);
        }


        public double Top
        {
            get => _top;
            set => SetProperty(ref _top, value);
        }

        public double Left
        {
            get => _left;
            set => SetProperty(ref _left, value);
        }

        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        public BasePlayer Player
        {
            get => _player;
            set => SetProperty(ref _player, value);
        }

        /// <summary>
        /// X maps to Left and Y maps to Top.
        /// </summary>
        public virtual void SetNewRect(System.Drawing.Rectangle newRect)
        {
            Top = newRect.Y;
            Left = newRect.X;
            Width = newRect.Width;
            Height = newRect.Height;
        }
    }
}
