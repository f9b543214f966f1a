/*
 * Error report fields: when it occurred, a user message, the error message, a stack trace and
 * additional text.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class ErrorReportProperties
{
    public DateTime OccurredDate { get; set; }
    public string UserMessage { get; set; }
    public string ErrorMessage { get; set; }
    public string StackTrace { get; set; }
    public string AdditionalMessage { get; set; }
}
