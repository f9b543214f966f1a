/*
 * Settable filters for a paged content query: search text, allowed statuses, optional folder, a
 * company-root flag and an entity scope.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Domain.Shared.Interfaces
{
    public interface IPageQueryContent
    {
        string Search { get; set; }

        IEnumerable<ProjectStatus> Statuses { get; set; }

        Guid? ContentFolderId { get; set; }

        bool IsCompanyRoot { get; set; }

        EntitiesScope Scope { get; set; }

    }
}
