/*
 * Attached property that runs a transition when a TransitionEffectSettings value is set on a
 * FrameworkElement. It animates the effect's Progress from 0 to 1 over the given duration, gives
 * the effect a brush of the element as its old image and puts the effect on the element.
 * PlayerTransitionEffect.PlayEffect creates a new settings object on every call, so each call
 * counts as a change and fires the callback.
 */
namespace RALDATIA.Player.ContentPlayer.PlaylistType.Effects
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using RALDATIA.Player.ContentPlayer.PlaylistType;
    using TransitionEffects;

    /// <summary>
    /// The animation attached property.
    /// </summary>
    public static class AnimationAttachedProperty
    {
        /// <summary>
        /// The animation property.
        /// </summary>
        public static readonly DependencyProperty AnimationProperty =
            DependencyProperty.RegisterAttached("Animation", typeof(PlayerTransitionEffect.TransitionEffectSettings), typeof(AnimationAttachedProperty), new PropertyMetadata(null, OnAnimationDurationChanged));

        /// <summary>
        /// The set animation.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public static void SetAnimation(DependencyObject element, PlayerTransitionEffect.TransitionEffectSettings value)
        {
            element.SetValue(AnimationProperty, value);
        }

        /// <summary>
        /// The get animation.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <returns>
        /// The <see cref="PlayerTransitionEffect.TransitionEffectSettings"/>.
        /// </returns>
        public static PlayerTransitionEffect.TransitionEffectSettings GetAnimation(DependencyObject element)
        {
            return (PlayerTransitionEffect.TransitionEffectSettings)element.GetValue(AnimationProperty);
        }

        /// <summary>
        /// Runs on any change of the value, not only of its duration; a null value or a target that
        /// is not a FrameworkElement does nothing.
        /// </summary>
        private static void OnAnimationDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is PlayerTransitionEffect.TransitionEffectSettings ani && d is FrameworkElement fe)
            {
                // Half acceleration and half deceleration ease in over the first half and out over
                // the second; HoldEnd keeps Progress at 1 after the animation ends.
                var animation = new DoubleAnimation
                {
                    From = 0,
                    To = 1,
                    Duration = ani.Duration,
                    AccelerationRatio = 0.5,
                    DecelerationRatio = 0.5,
                    FillBehavior = FillBehavior.HoldEnd
                };

                // Effects of any other type are not applied, and the element keeps its current
                // Effect.
                if (ani.Effect is TransitionEffect transitionEffect)
                {
                    transitionEffect.BeginAnimation(TransitionEffect.ProgressProperty, animation);
                    // The brush paints the element itself over its current ActualWidth by
                    // ActualHeight, in absolute units.
                    transitionEffect.OldImage = new VisualBrush(fe) { Viewbox = new Rect(0, 0, fe.ActualWidth, fe.ActualHeight), ViewboxUnits = BrushMappingMode.Absolute };
                    fe.Effect = ani.Effect;
                }
            }
        }
    }
}
