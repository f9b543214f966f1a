/*
 * Report list row that meets IModelWithId through its Guid Id. It adds the creation time and holds
 * a LocationName string where the create input had a nullable LocationId, next to the terminal id
 * and text.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class ReportInListDto : IModelWithId
    {
        public Guid Id { get; set; }
        public DateTime CreatedDate { get; set; }        
        public string TerminalId { get; set; }
        public string Text { get; set; }
        public string LocationName { get; set; }        
    }
}
