/*
 * A category's shared fields plus its Guid and an integer Order.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class CategoryDto : CategoryPropertiesDto
	{
		public Guid Id { get; set; }

		public int Order { get; set; }
	}
}
