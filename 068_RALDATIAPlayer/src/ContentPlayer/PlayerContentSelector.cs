/*
 * Chooses a player's data template by looking up its TemplateKey as a resource from the container
 * element. It returns null for other items or when no such resource is found.
 */
using System.Windows;
using System.Windows.Controls;
using RALDATIA.Player.ContentPlayer.ImageType;
using RALDATIA.Player.ContentPlayer.VideoType;
using RALDATIA.Player.ContentPlayer.WebType;

namespace RALDATIA.Player.ContentPlayer
{
    public class PlayerContentSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is BasePlayer contentPlayer && container is FrameworkElement framework)
            {
               return framework.TryFindResource(contentPlayer.TemplateKey) as DataTemplate;
            }

            return null;
        }
    }
}
