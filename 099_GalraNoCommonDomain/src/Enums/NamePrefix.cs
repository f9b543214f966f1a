/*
 * Academic name prefixes; every member except None takes its display text from the Localization
 * resource entry of the same name.
 */
using System.ComponentModel.DataAnnotations;
using GalraNo.Common.Domain.Abstractions;

namespace GalraNo.Common.Domain.Enums;

public enum NamePrefix
{
    None = 0,
    
    [Display(Name = nameof(Prof), ResourceType = typeof(Localization))]
    Prof = 1,
    
    [Display(Name = nameof(ProfDr), ResourceType = typeof(Localization))]
    ProfDr = 2,
    
    [Display(Name = nameof(Dr), ResourceType = typeof(Localization))]
    Dr = 3
}
