/*
 * Adds a PIN string to VisitorDto.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorInEventDto : VisitorDto
{
    public string Pin { get; set; }
}
