namespace GalraNo.RoomBooking.Domain.Shared
{
    /// <summary>
    /// Display names of <see cref="SeatingArrangementType"/>, read through
    /// <c>[Display(ResourceType = typeof(Localization))]</c>.
    /// </summary>
    public static class Localization
    {
        public static string Standard => "Standard";

        public static string UShaped => "U-shaped";

        public static string Classroom => "Classroom";

        public static string Auditorium => "Auditorium";
    }
}
