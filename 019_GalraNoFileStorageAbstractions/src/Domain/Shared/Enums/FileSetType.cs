namespace GalraNo.FileStorage.Domain.Shared.Enums;

/// <summary>
/// Kind of a FileSetDto. No caller names a member, so none is declared; values travel as numbers.
/// </summary>
public enum FileSetType
{
}
