// Stand-in for the TransitionEffects WPF pixel-shader library (not served here; the player compiles its effects
// under RALDATIA.Player.ContentPlayer.TransitionEffects). Plain stand-in: the dependency properties the player
// animates and sets, without a pixel shader.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace RALDATIA.Player.ContentPlayer.TransitionEffects
{
    public abstract class TransitionEffect : ShaderEffect
    {
        public static readonly DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(TransitionEffect), 0);

        public static readonly DependencyProperty OldImageProperty = RegisterPixelShaderSamplerProperty("OldImage", typeof(TransitionEffect), 1);

        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(TransitionEffect),
            new UIPropertyMetadata(0.0, PixelShaderConstantCallback(0)));

        public Brush Input
        {
            get => (Brush)GetValue(InputProperty);
            set => SetValue(InputProperty, value);
        }

        public Brush OldImage
        {
            get => (Brush)GetValue(OldImageProperty);
            set => SetValue(OldImageProperty, value);
        }

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }
    }

    public class FadeTransitionEffect : TransitionEffect
    {
    }

    public class LeastBrightTransitionEffect : TransitionEffect
    {
    }

    public class SlideInTransitionEffect : TransitionEffect
    {
        public static readonly DependencyProperty SlideAmountProperty = DependencyProperty.Register("SlideAmount", typeof(Point), typeof(SlideInTransitionEffect),
            new UIPropertyMetadata(new Point(1.0, 0.0), PixelShaderConstantCallback(1)));

        public Point SlideAmount
        {
            get => (Point)GetValue(SlideAmountProperty);
            set => SetValue(SlideAmountProperty, value);
        }
    }
}
