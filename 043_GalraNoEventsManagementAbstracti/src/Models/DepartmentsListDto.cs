/*
 * Wraps department names in a plain string array.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class DepartmentsListDto
{
    public string[] Departments { get; set; }
}
