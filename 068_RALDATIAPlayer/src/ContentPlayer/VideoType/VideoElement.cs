/*
 * MediaElement driven by the bindable Playing, Looping and MediaLoaded properties, not by direct
 * calls. It plays as soon as it is loaded so the media opens, then pauses when the media has
 * opened unless Playing is already true. Changing Playing after load starts playback, or stops it
 * and releases the media. With Looping set, it restarts at the end of the media.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RALDATIA.Player.ContentPlayer.VideoType
{
    public class VideoElement : MediaElement
    {
        #region Constants and Fields

        public static readonly DependencyProperty LoopingProperty = DependencyProperty.RegisterAttached("Looping",
                                                                                                         typeof(bool),
                                                                                                         typeof(VideoElement),
                                                                                                         new PropertyMetadata(false));

        public static readonly DependencyProperty MediaLoadedProperty = DependencyProperty.RegisterAttached("MediaLoaded",
                                                                                                            typeof(bool),
                                                                                                            typeof(VideoElement),
                                                                                                            new PropertyMetadata(false));

        /// <summary>
        /// Only Playing has a change callback. Looping is read when the media ends, and MediaLoaded
        /// is only written here.
        /// </summary>
        public static readonly DependencyProperty PlayingProperty = DependencyProperty.RegisterAttached("Playing",
                                                                                                        typeof(bool),
                                                                                                        typeof(VideoElement),
                                                                                                        new PropertyMetadata(
                                                                                                                             false, OnPlayingChanged));

        #endregion

        #region Constructors and Destructors

        public VideoElement()
        {
            // Manual mode is needed for the Play, Pause and Stop calls in this class to take
            // effect.
            LoadedBehavior = MediaState.Manual;
            MediaEnded += OnMediaEnded;
            Loaded += OnVideoElementLoaded;
            MediaOpened += OnVideoElementMediaOpened;
        }

        #endregion

        #region Public Properties

        public bool Looping
        {
            get { return (bool) GetValue(LoopingProperty); }

            set { SetValue(LoopingProperty, value); }
        }

        public bool MediaLoaded
        {
            get { return (bool) GetValue(MediaLoadedProperty); }

            set { SetValue(MediaLoadedProperty, value); }
        }

        #endregion

        public bool Playing
        {
            get { return (bool) GetValue(PlayingProperty); }

            set { SetValue(PlayingProperty, value); }
        }

        private void Unsubscribe()
        {
            MediaEnded -= OnMediaEnded;
            Loaded -= OnVideoElementLoaded;
            MediaOpened -= OnVideoElementMediaOpened;
        }

        #region Methods

        private void OnVideoElementMediaOpened(object sender, RoutedEventArgs e)
        {
            // Pausing here keeps opened media ready without running until Playing turns true.
            MediaLoaded = true;

            if (!Playing)
            {
                Pause();
            }
        }

        private void OnVideoElementLoaded(object sender, RoutedEventArgs e)
        {
            Play();
        }

        protected void ResetPosition()
        {
            // Looping restarts from 50 ms, not from zero.
            Position = TimeSpan.FromMilliseconds(50);
        }

        private void OnMediaEnded(object sender, EventArgs e)
        {
            if (Looping)
            {
                ResetPosition();

                Play();
            }
        }

        private static void OnPlayingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as VideoElement;

            // Changes made before the element is loaded are skipped here; the Loaded and
            // MediaOpened handlers then apply the current Playing value.
            if (element != null && element.IsLoaded)
            {
                if ((bool) e.NewValue)
                {
                    element.Play();
                }
                else
                {
                    // Setting Playing to false releases the media and detaches every handler, so
                    // afterwards this element no longer loops, plays on load or pauses on open.
                    element.Stop();
                    element.Source = null;
                    element.Close();
                    
                    element.Unsubscribe();
                }
            }
        }

        #endregion
    }
}
