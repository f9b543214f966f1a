/*
 * Stores objects as indented JSON files, one per id, in a folder picked from the type argument,
 * and lists the ids found there. Only five types are mapped, and any other type argument makes
 * every instance method throw ArgumentException. The static ResolvePath also serves folders that
 * have no mapped type, such as Folder.File.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using NLog;
using GalraNo.FileStorage.Abstractions.Models;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.WayFinding.Abstractions.Models;

namespace RALDATIA.Agent.Services;

public class ObjectsRepository<T> : IObjectsRepository<T>
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public Guid[] GetObjectsIds()
    {
        var folder = ResolveFolder();
        var result = new List<Guid>();
        foreach (var objFile in Directory.EnumerateFiles(ResolvePath(folder), GetFilesPattern(folder)))
        {
            // The first 36 characters, the length of a hyphenated Guid, are taken as the id, so a
            // project file named '<guid><postfix>.json' still yields its Guid. Names that do not
            // parse are skipped, and names shorter than 36 characters make Substring throw.
            var name = Path.GetFileNameWithoutExtension(objFile).Substring(0, Guid.Empty.ToString().Length);
            if (Guid.TryParse(name, out var id))
            {
                result.Add(id);
            }
        }

        return result.ToArray();
    }

    public void StoreToFile(Guid id, T ob)
    {
        // Any existing file for the id is overwritten.
        File.WriteAllText(
            GetObjectFileName(id),
            JsonSerializer.Serialize(ob, new JsonSerializerOptions { WriteIndented = true }));
    }

    public T LoadFromFile(Guid id)
    {
        try
        {
            var content = File.ReadAllText(GetObjectFileName(id));
            return JsonSerializer.Deserialize<T>(content);
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error read data. Message: {e.Message}");
            // Any failure, including a missing file, returns default, so callers get null for
            // reference types.
            return default;
        }
    }

    public void Delete(Guid id)
    {
        var content = GetObjectFileName(id);
        // File.Delete does not throw when the file is already gone.
        File.Delete(content);
    }

    public static string ResolvePath(Folder folder, Guid fileId = default)
    {
        var path = string.Empty;
        switch (folder)
        {
            case Folder.ShowBoard:
                path = FilesHelper.ShowBoardsFolderPath;
                break;
            case Folder.Playlist:
                path = FilesHelper.PlaylistsFolderPath;
                break;
            case Folder.File:
                path = FilesHelper.FilesFolderPath;
                break;
            case Folder.Project:
                path = FilesHelper.ProjectsFolderPath;
                break;
            case Folder.WayFinding:
                path = FilesHelper.WayFindingsFolderPath;
                break;
            case Folder.GalraNoFolder:
                path = FilesHelper.FoldersFolderPath;
                break;
        }

        // With no id the folder itself is returned; a folder value not listed above gives an empty
        // path.
        if (fileId == default)
        {
            return path;
        }

        return FilesHelper.GetFilePath(path, fileId.ToString("D"), -1);
    }

    private static Folder ResolveFolder()
    {
        var t = typeof(T);
        if (t == typeof(ShowBoard))
        {
            return Folder.ShowBoard;
        }

        if (t == typeof(Playlist))
        {
            return Folder.Playlist;
        }

		if (t == typeof(PublishedProjectDto))
		{
			return Folder.Project;
		}

		if (t == typeof(PublishedWayFindingDto))
		{
			return Folder.WayFinding;
		}

		if (t == typeof(FolderDto))
		{
			return Folder.GalraNoFolder;
		}

        throw new ArgumentException("Unknown type");
    }

    private string GetFilesPattern(Folder folder)
    {
        return "*" + GetObjectsPostfix(folder) + ".json";
    }

    private string GetObjectsPostfix(Folder folder)
    {
        // Only projects carry a postfix in their file names; every other type uses '<id>.json'.
        switch (folder) 
        {
            case Folder.Project:
                return FilesHelper.ProjectMetaPostfix;
        }

        return string.Empty;
    }

    private string GetObjectFileName(Guid id)
    {
        var folder = ResolveFolder();
        return Path.Combine(ResolvePath(folder), $"{id}{GetObjectsPostfix(folder)}.json");
    }
}
