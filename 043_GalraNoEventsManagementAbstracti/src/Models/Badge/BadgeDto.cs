/*
 * Badge as read back: id, name, linked file id and name, creator and modification time.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Badge
{
    public sealed class BadgeDto: IModelWithId
	{
		/// <summary>
		/// Id
		/// </summary>
		public Guid Id { get; set; }

        public string Name { get; set; }

		public Guid FileId { get; set; }

		public string FileName { get; set; }

		/// <summary>
		/// The private setter stops code outside this class from assigning the creator.
		/// </summary>
		public Guid CreatedBy { get; private set; }

		public string CreatorFullName { get; set; }

		public DateTime ModifiedDate { get; set; }
	}
}
