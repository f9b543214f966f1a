namespace RALDATIA.Player.ContentPlayer.PlaylistType.Effects
{
    using System;
    using System.Windows;
    using System.Windows.Media.Effects;
    using RALDATIA.Common;
    using RALDATIA.Player.ContentPlayer.PlaylistType;
    using GalraNo.ProjectManagement.Domain.Shared;

    /// <summary>
    /// The player transition effect.
    /// </summary>
    public class PlayerTransitionEffect : ObservableObject
    {
        private Effect _effect;
        private TransitionEffectSettings _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerTransitionEffect"/> class.
        /// </summary>
        /// <param name="effect">
        /// The effect.
        /// </param>
        /// <param name="effectDuration">
        /// The effect duration.
        /// </param>
        public PlayerTransitionEffect(TransitionEffect effect, TimeSpan effectDuration)
        {
            // The kind None forces a zero duration, so no time is spent animating.
            this.EffectKind = effect;
            this._effect = this.EffectKind.ToEffect();
            if (this.EffectKind == TransitionEffect.None)
            {
                this.EffectDuration = TimeSpan.Zero;
            }
            else
            {
                this.EffectDuration = effectDuration;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerTransitionEffect"/> class.
        /// </summary>
        /// <param name="effect">
        /// The effect.
        /// </param>
        /// <param name="effectDuration">
        /// The effect duration.
        /// </param>
        public PlayerTransitionEffect(Effect effect, TimeSpan effectDuration)
        {
            // This constructor leaves EffectKind at its default. Copy rebuilds from EffectKind,
            // not from the Effect passed in here.
            this._effect = effect;
            this.EffectDuration = effectDuration;
        }

        /// <summary>
        /// Gets the effect kind.
        /// </summary>
        public TransitionEffect EffectKind { get; protected set; }

        /// <summary>
        /// Gets the effect duration.
        /// </summary>
        public TimeSpan EffectDuration { get; protected set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public TransitionEffectSettings Value
        {
            get => this._value;
            set => this.SetProperty(ref this._value, value);
        }

        /// <summary>
        /// The play effect.
        /// </summary>
        public void PlayEffect()
        {
            // A new settings instance is created on every call, so the change notification fires
            // even when the values are equal, and the attached property replays the transition.
            this.Value = new TransitionEffectSettings { Duration = this.EffectDuration, Effect = this._effect };
        }

        /// <summary>
        /// The copy.
        /// </summary>
        /// <returns>
        /// The <see cref="PlayerTransitionEffect"/>.
        /// </returns>
        public PlayerTransitionEffect Copy()
        {
            // The copy is rebuilt from EffectKind and EffectDuration only.
            return new PlayerTransitionEffect(this.EffectKind, this.EffectDuration);
        }

        /// <summary>
        /// The transition effect settings.
        /// </summary>
        public class TransitionEffectSettings
        {
            /// <summary>
            /// The effect.
            /// </summary>
            public Effect Effect;

            /// <summary>
            /// The duration.
            /// </summary>
            public Duration Duration;
        }
    }
}
