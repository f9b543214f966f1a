/*
 * Optional destination company for a show board copy; null means none is given.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class CopyShowBoardDto
    {
        public Guid? DestinationCompanyId { get; set; }
    }
}
