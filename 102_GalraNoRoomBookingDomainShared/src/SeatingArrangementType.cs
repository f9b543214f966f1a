/*
 * Seating layouts; each Display Name is looked up as a static property of Localization for its
 * label, so a missing property makes GetName throw.
 */
using System.ComponentModel.DataAnnotations;

namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum SeatingArrangementType
    {
        [Display(Name = "Standard", ResourceType = typeof(Localization))] Standard,

        [Display(Name = "UShaped", ResourceType = typeof(Localization))] UShaped,

        [Display(Name = "Classroom", ResourceType = typeof(Localization))] Classroom,

        [Display(Name = "Auditorium", ResourceType = typeof(Localization))] Auditorium
    }
}
