/*
 * Show board summaries together with a separate total count.
 */
using System.Collections.Generic;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ShowBoardsDto
    {
        public IEnumerable<ShowBoardInListDto> Items { get; set; }
        public long Total { get; set; }
    }
}
