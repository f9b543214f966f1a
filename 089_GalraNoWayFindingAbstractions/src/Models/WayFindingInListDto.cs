using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	/// <summary>
	/// Project summary for lists.
	/// </summary>
	public class WayFindingInListDto
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public ProjectStatus Status { get; set; }

		public DateTime ModifiedDate { get; set; }

		public Guid? PreviewImageId { get; set; }
	}
}
