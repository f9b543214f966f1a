/*
 * Currencies whose Display attribute name holds each one's symbol.
 */
using System.ComponentModel.DataAnnotations;

namespace GalraNo.Common.Domain.Abstractions.Enums;

public enum Currency
{
    [Display(Name = "€")] Euro = 0,
    [Display(Name = "$")] Usd = 1,
}
