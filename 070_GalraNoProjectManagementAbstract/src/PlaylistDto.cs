/*
 * A stored playlist: the editable PlaylistProperties plus its id, status, last change time and an
 * edit permission flag.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistDto : PlaylistProperties
    {
        public Guid Id { get; set; }

        public ProjectStatus Status { get; set; }

        public DateTime ModifiedDate { get; set; }

        public bool CanEdit { get; set; }
    }
}
