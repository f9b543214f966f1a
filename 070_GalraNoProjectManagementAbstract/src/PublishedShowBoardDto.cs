/*
 * A published show board: background colour, aspect ratio, orientation, fit-screen flag and items,
 * without ShowBoardProperties' name, description, template or folder.
 */
using System;
using GalraNo.ProjectManagement.Domain.Shared;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PublishedShowBoardDto
    {
        public Guid Id { get; set; }
        public string BackgroundColor { get; set; }
        public AspectRatio AspectRatio { get; set; }
        public Orientation Orientation { get; set; }
        public bool FitScreen { get; set; }
        public ShowBoardItemDto[] Items { get; set; }
    }
}
