/*
 * Keeps an in-memory list of file metadata loaded from per-file JSON files under the files folder,
 * and keeps that list and the JSON on disk in step when metadata is replaced or removed.
 * Initialize must run before any lookup, since ResolveMimeType and GetFilesFromFolders read only
 * the list.
 */
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using NLog;
using GalraNo.Common.Domain.Extensions;
using GalraNo.FileStorage.Abstractions.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Services
{
	public class FilesRepository : IFilesRepository
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private readonly List<FileDto> _files = new List<FileDto>();

		public void Initialize()
		{
			var directories = Directory.GetDirectories(FilesHelper.FilesFolderPath);
			foreach (var folder in directories)
			{
				try
				{
					// Each subfolder is expected to hold '<folder name>.json'; an unreadable or
					// unparsable one is logged and that folder is skipped.
					var metadata = File.ReadAllText(Path.Combine(folder, Path.GetFileName(folder) + ".json"));
					var dto = JsonSerializer.Deserialize<FileDto>(metadata);
					_files.Add(dto);
				}
				catch (Exception e)
				{
					_logger.Error(e, $"Error read '{folder}' meta. Message: {e.Message}");
				}
			}
		}

		public string ResolvePath(Guid fileId)
		{
			return ObjectsRepository<object>.ResolvePath(Shared.Enums.Folder.File, fileId);
		}

		public string ResolveMimeType(Guid fileId)
		{
			var meta = _files.FirstOrDefault(f => f.Id == fileId);
			if (meta != null)
			{
				return meta.ContentType;
			}

			// An id missing from the list gives an empty string rather than null.
			return string.Empty;
		}

		public FileDto[] GetFilesFromFolders(Guid[] foldersIds)
		{
			var result = new List<FileDto>();
			foreach (var fileDto in _files)
			{
				// Files with no folder are never returned.
				if (fileDto.FolderId != null && foldersIds.Contains(fileDto.FolderId.Value))
				{
					result.Add(fileDto);
				}
			}

			return result.ToArray();
		}

		public async Task<FileDto> UpdateFileMetadata(string fileDirectory, string fileCustomName, Guid fileId, FileDto dto, CancellationToken cancellationToken)
		{
			var fileName = fileCustomName ?? fileId.ToString();
			var path = FilesHelper.GetFileMetadataPath(fileDirectory, fileName);
			if (File.Exists(path))
			{
				File.Delete(path);
			}

			// The old metadata is removed from both disk and list first, so a null dto acts as a
			// delete.
			_files.RemoveAll(f => f.Id == fileId);

			if (dto == null)
			{
				return null;
			}

			var metadataContent = JsonSerializer.Serialize(dto, new JsonSerializerOptions
			{
				WriteIndented = true
			});

			await File.WriteAllTextAsync(path, metadataContent, cancellationToken);

			_files.Add(dto);

			// Parts are inclusive byte ranges, so Start 0 and End 99 count 100 bytes. A mismatch
			// returns null even though the new metadata is already saved and listed. Null parts
			// count as 0, so a file with no parts only reaches the check below when its content
			// length is zero.
			if (dto.ContentLength != (dto.Parts?.Sum(p => p.End - p.Start + 1) ?? 0))
			{
				_logger.Error($"File '{fileName}'. Sum parts != content length. File not uploaded completely?");

				return null;
			}

			if (dto.Parts == null || !dto.Parts.Any())
			{
				_logger.Error($"File '{fileName}' contains no parts");
				dto.Parts = Array.Empty<FilePartDto>();
				return dto;
			}

			return dto;
		}
	}
}
