/*
 * Pairs a web object's id with its preview URL.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class WebObjectPreviewDto
    {
        public Guid Id { get; set; }

        public string PreviewUrl { get; set; }
    }
}
