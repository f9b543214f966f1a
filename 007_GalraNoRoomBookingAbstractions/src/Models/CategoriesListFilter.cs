/*
 * Holds the optional search text for listing categories.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class CategoriesListFilter
    {
        public string Search { get; set; }
    }
}
