/*
 * Registers the content player types with the Unity container so they can be resolved with their
 * dependencies injected. RegisterType without a lifetime manager gives a new instance on every
 * resolve. PlayerHelper, by contrast, is registered as a singleton, so one instance is shared by
 * all players resolved from this container.
 */
using RALDATIA.Player.ContentPlayer;
using RALDATIA.Player.ContentPlayer.ImageType;
using RALDATIA.Player.ContentPlayer.PlaylistType;
using RALDATIA.Player.ContentPlayer.ProjectType;
using RALDATIA.Player.ContentPlayer.ShowBoard;
using RALDATIA.Player.ContentPlayer.VideoType;
using RALDATIA.Player.ContentPlayer.WebType;
using RALDATIA.Player.Helpers;
using Unity;

namespace RALDATIA.Player
{
    public static class CompositionRoot
    {
        public static void Compose(IUnityContainer container)
        {
            container.RegisterType<ImageTypePlayer>();
            container.RegisterType<PlaylistTypePlayer>();
            container.RegisterType<PowerPointTypePlayer>();
            container.RegisterType<ShowBoardTypePlayer>();
            container.RegisterType<VideoTypePlayer>();
            container.RegisterType<WebTypePlayer>();
            container.RegisterType<ProjectTypePlayer>();
            container.RegisterSingleton<PlayerHelper>();
        }
    }
}
