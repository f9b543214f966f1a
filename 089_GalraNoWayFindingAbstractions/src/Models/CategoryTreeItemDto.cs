/*
 * Category node for a nested tree, where each item holds its subcategories as further
 * CategoryTreeItemDto items in Children.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public sealed class CategoryTreeItemDto : CategoryPropertiesDto, IHierarchyItem<CategoryTreeItemDto>
	{
		public Guid Id { get; set; }

		public int Order { get; set; }

		public CategoryTreeItemDto[] Children { get; set; }
	}
}
