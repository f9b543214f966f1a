/*
 * Reports one file's import outcome; IsSuccess is computed and is true when ErrorMessage is null,
 * empty or whitespace.
 */
using System;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingImportResultDto
    {
        public Guid FileId { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsSuccess => string.IsNullOrWhiteSpace(ErrorMessage);
    }
}
