namespace GalraNo.ProjectManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Says where background audio comes from.
    /// </summary>
    public enum BackgroundAudioSourceType
    {
        File = 1,
        Stream = 2
    }
}
