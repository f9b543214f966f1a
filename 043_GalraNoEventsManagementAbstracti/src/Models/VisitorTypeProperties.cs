namespace GalraNo.EventsManagement.Abstractions.Models
{
	/// <summary>
	/// Base class that contains all visitor type properties
	/// </summary>
	public class VisitorTypeProperties
	{
		/// <summary>
		/// Visitor's type name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Free-text description of the visitor type.
		/// </summary>
		public string Description { get; set; }
	}
}
