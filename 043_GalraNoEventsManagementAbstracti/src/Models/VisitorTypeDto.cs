using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models
{
	/// <summary>
	/// Dto that contains all possible information about the visitor type
	/// </summary>
	public class VisitorTypeDto : VisitorTypeProperties, IModelWithId
	{
		/// <summary>
		/// Identficator 
		/// </summary>
		public Guid Id { get; set; }
	}
}
