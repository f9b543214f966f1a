/*
 * Joins first and last name with one space; a null part becomes empty, leaving "Ann " for a
 * missing last name.
 */
using GalraNo.EventsManagement.Abstractions.Models;

namespace GalraNo.EventsManagement.Abstractions.Extensions
{
    public static class VisitorNameDtoExtensions
    {
        public static string GetFullName(this VisitorNameDto userDto)
        {
            return $"{userDto.FirstName} {userDto.LastName}";
        }
    }
}
