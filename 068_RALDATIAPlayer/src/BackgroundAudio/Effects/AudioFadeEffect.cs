using System;
using System.Windows.Threading;
using RALDATIA.Player.Interfaces;

namespace RALDATIA.Player.BackgroundAudio.Effects
{
    /// <summary>
    /// Fades the volume of a player in or out over three seconds on the dispatcher. FadeOutCompleted
    /// is raised when a fade-out reaches silence.
    /// </summary>
    public class AudioFadeEffect
    {
        private static readonly TimeSpan FadeDuration = TimeSpan.FromSeconds(3);
        private static readonly TimeSpan Step = TimeSpan.FromMilliseconds(100);

        private IAudioSupported _target;
        private DispatcherTimer _timer;
        private double _from;
        private double _to;
        private DateTime _started;

        public event Action FadeOutCompleted;

        public void Init(IAudioSupported target)
        {
            _target = target;
        }

        public void FadeIn(double volume)
        {
            Start(0, volume);
        }

        public void FadeOut()
        {
            Start(_target.AudioVolume, 0);
        }

        public void StopEffect()
        {
            _timer?.Stop();
        }

        private void Start(double from, double to)
        {
            StopEffect();
            _from = from;
            _to = to;
            _started = DateTime.Now;
            _target.AudioVolume = from;
            if (_timer == null)
            {
                _timer = new DispatcherTimer { Interval = Step };
                _timer.Tick += OnTick;
            }
            _timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            var progress = Math.Min(1d, (DateTime.Now - _started).TotalMilliseconds / FadeDuration.TotalMilliseconds);
            _target.AudioVolume = _from + (_to - _from) * progress;
            if (progress < 1d)
            {
                return;
            }

            _timer.Stop();
            if (_to == 0)
            {
                FadeOutCompleted?.Invoke();
            }
        }
    }
}
