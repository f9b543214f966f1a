// Stand-in for the WpfAnimatedGif package (not served here): the ImageBehavior attached properties.
// Plain stand-in: AnimatedSource is shown as the image's still source.
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://wpfanimatedgif.codeplex.com", "WpfAnimatedGif")]

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        public static readonly DependencyProperty AnimatedSourceProperty = DependencyProperty.RegisterAttached("AnimatedSource", typeof(ImageSource),
            typeof(ImageBehavior), new PropertyMetadata(null, OnAnimatedSourceChanged));

        private static readonly DependencyPropertyKey IsAnimationLoadedPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsAnimationLoaded",
            typeof(bool), typeof(ImageBehavior), new PropertyMetadata(false));

        public static readonly DependencyProperty IsAnimationLoadedProperty = IsAnimationLoadedPropertyKey.DependencyProperty;

        public static ImageSource GetAnimatedSource(Image obj) => (ImageSource)obj.GetValue(AnimatedSourceProperty);

        public static void SetAnimatedSource(Image obj, ImageSource value) => obj.SetValue(AnimatedSourceProperty, value);

        public static bool GetIsAnimationLoaded(Image image) => (bool)image.GetValue(IsAnimationLoadedProperty);

        private static void OnAnimatedSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is Image image)
            {
                image.Source = e.NewValue as ImageSource;
                image.SetValue(IsAnimationLoadedPropertyKey, e.NewValue != null);
            }
        }
    }
}
