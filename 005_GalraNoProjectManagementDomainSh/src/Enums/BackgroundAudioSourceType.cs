namespace GalraNo.ProjectManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Says where background audio comes from.
    /// </summary>
    public enum BackgroundAudioSourceType
    {
        File = 1,
        Stream = 2,

        // Names other callers use for the same sources.
        Files = File,
        AudioFiles = File,
        Media = File,
        Url = Stream
    }
}
