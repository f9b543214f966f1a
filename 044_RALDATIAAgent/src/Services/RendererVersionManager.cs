using System.IO;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;

namespace RALDATIA.Agent.Services;

public class RendererVersionManager : IRendererVersionManager
{
    public string RendererVersion
    {
        get => File.Exists(FilesHelper.RendererVersionFilePath) ? File.ReadAllText(FilesHelper.RendererVersionFilePath) : "0.0.0.0";
        set => File.WriteAllText(FilesHelper.RendererVersionFilePath, value);
    }
}
