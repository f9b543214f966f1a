/*
 * Maps playlist display and transition settings to WPF rendering objects. A DisplayType becomes a
 * Stretch that controls how content is scaled, and a TransitionEffect becomes an Effect instance
 * used when an item comes on screen.
 */
using RALDATIA.Player.ContentPlayer.PlaylistType;
using System.Windows.Media;
using System.Windows.Media.Effects;
using GalraNo.ProjectManagement.Domain.Shared;
using PlaylistItem = RALDATIA.Agent.Shared.Models.PlaylistItem;

namespace RALDATIA.Player.ContentPlayer.PlaylistType
{
    public static class PlaylistPlayerExtensions
    {
        /// <summary>
        /// Preserve fills the whole area and keeps the aspect ratio, cropping what overflows. Ratio
        /// fits the content inside while keeping the aspect ratio, leaving empty bands. Stretch and
        /// any unlisted value fill the area and may distort.
        /// </summary>
        public static Stretch ToStretch(this DisplayType displayType)
        {
            switch (displayType)
            {
                case DisplayType.Preserve:
                    return Stretch.UniformToFill;
                case DisplayType.Stretch:
                    return Stretch.Fill;
                case DisplayType.Ratio:
                    return Stretch.Uniform;
                default:
                    return Stretch.Fill;
            }
        }

        /// <summary>
        /// Every call builds a fresh effect object rather than returning a cached one.
        /// </summary>
        public static Effect ToEffect(this TransitionEffect effect)
        {
            switch (effect)
            {
                case TransitionEffect.Fade:
                    return new RALDATIA.Player.ContentPlayer.TransitionEffects.FadeTransitionEffect();
                case TransitionEffect.Up:
                    // Slide directions are unit offsets: Up and Down move along Y with -1 and 1,
                    // and Left and Right move along X with -1 and 1.
                    return new RALDATIA.Player.ContentPlayer.TransitionEffects.SlideInTransitionEffect
                    {
                        SlideAmount = new System.Windows.Point(0, -1)
                    };
                case TransitionEffect.Left:
                    return new RALDATIA.Player.ContentPlayer.TransitionEffects.SlideInTransitionEffect
                    {
                        SlideAmount = new System.Windows.Point(-1, 0)
                    };
                case TransitionEffect.Right:
                    return new RALDATIA.Player.ContentPlayer.TransitionEffects.SlideInTransitionEffect
                    {
                        SlideAmount = new System.Windows.Point(1, 0)
                    };
                case TransitionEffect.Down:
                    return new RALDATIA.Player.ContentPlayer.TransitionEffects.SlideInTransitionEffect
                    {
                        SlideAmount = new System.Windows.Point(0, 1)
                    };
                case TransitionEffect.None:
                    // None maps to the same fade effect as Fade rather than to no effect.
                    return new RALDATIA.Player.ContentPlayer.TransitionEffects.FadeTransitionEffect();
                default:
                    // Any enum value not listed above gets the least-bright transition.
                    return new RALDATIA.Player.ContentPlayer.TransitionEffects.LeastBrightTransitionEffect();
            }
        }
    }
}
