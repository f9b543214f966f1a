/*
 * Asks to check out a card id at a given date and time.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorCheckOutCardDto
{
    public string CardId { get; set; }

    public DateTime CheckOutDateTime { get; set; }
}
