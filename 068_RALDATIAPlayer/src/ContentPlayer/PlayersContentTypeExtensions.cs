/*
 * Maps each content type to its player class and resolves a fresh player of that class from a
 * Unity container. ShowBoardArea uses this to build the player for each area.
 */
using System;
using RALDATIA.Agent.Shared;
using GalraNo.Common.Domain.Enums;
using Unity;

namespace RALDATIA.Player.ContentPlayer
{
    public static class PlayersContentTypeExtensions
    {
        public static Type GetPlayerType(this ContentType type)
        {
            switch (type)
            {
                case ContentType.Image:
                    return typeof(ImageType.ImageTypePlayer);
                case ContentType.Playlist:
                    return typeof(PlaylistType.PlaylistTypePlayer);
                case ContentType.PowerPoint:
                    return typeof(PowerPointTypePlayer);
                case ContentType.ShowBoard:
                    return typeof(ShowBoard.ShowBoardTypePlayer);
                case ContentType.Video:
                    return typeof(VideoType.VideoTypePlayer);
                case ContentType.Web:
                    return typeof(WebType.WebTypePlayer);
                case ContentType.Project:
                    return typeof(ProjectType.ProjectTypePlayer);
                case ContentType.Module:
                    return typeof(ModuleType.ModuleTypePlayer);
                // An unknown type fails only in debug builds. Otherwise it quietly falls back to
                // the image player, so a bad type shows up as an image player, not as an
                // exception.
                default:
                    System.Diagnostics.Debug.Fail("Unexpected content type");
                    return typeof(ImageType.ImageTypePlayer);
            }
        }

        public static BasePlayer ResolvePlayer(this IUnityContainer container, ContentType contentType)
        {
            var type = contentType.GetPlayerType();

            // The cast assumes every mapped type derives from BasePlayer.
            return (BasePlayer) container.Resolve(type);
        }
    }
}
