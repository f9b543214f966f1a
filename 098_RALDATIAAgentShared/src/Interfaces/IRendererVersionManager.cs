namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Interface for versioning manager for renderer core and runtime to android system webview latest version.
    /// </summary>
    public interface IRendererVersionManager
    {
        /// <summary>
        /// Version string of the renderer; the setter lets callers record a newly detected version.
        /// </summary>
        string RendererVersion { get; set; }
    }
}
