/*
 * Editable show board settings inherited by CreateUpdateShowBoardDto and ShowBoardDto: name,
 * description, background colour, aspect ratio, orientation, fit-screen flag, template number and
 * optional folder id.
 */
using System;
using GalraNo.ProjectManagement.Domain.Shared;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ShowBoardProperties
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string BackgroundColor { get; set; }
        public AspectRatio AspectRatio { get; set; }
        public Orientation Orientation { get; set; }
        public bool FitScreen { get; set; }
        public int Template { get; set; }
        public Guid? ContentFolderId { get; set; }
    }
}
