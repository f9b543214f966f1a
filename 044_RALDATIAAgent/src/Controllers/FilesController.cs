/*
 * Serves stored files and their previews over HTTP, queues files for download by id, and lists the
 * files in given folders. Full downloads read metadata and a stream through FilesHelper, and
 * previews come from IFilesService as JPEG. Queue requests go to IDownloadQueue, and folder
 * listings come from IFoldersRepository. Both download endpoints set Cache-Control to no-cache.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Exceptions;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Agent.Shared.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GalraNo.Common.Client.Extensions;
using GalraNo.FileStorage.Abstractions.Models;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class FilesController : ControllerBase
    {
        private readonly IDownloadQueue _downloadQueue;
        private readonly IFilesService _filesService;
        private readonly IFoldersRepository _foldersRepository;

        public FilesController(
            IDownloadQueue downloadQueue,
            IFilesService filesService,
            IFoldersRepository foldersRepository)
        {
            _downloadQueue = downloadQueue;
            _filesService = filesService;
            _foldersRepository = foldersRepository;
        }


        [HttpGet("{id}/download")]
        [ProducesResponseType(200)]
        public IActionResult DownloadFile(Guid id)
        {
            // The header is set before the lookups, so it also appears on the 404 responses below.
            HttpContext.Response.Headers.CacheControl = Microsoft.Net.Http.Headers.CacheControlHeaderValue.NoCacheString;
            // Metadata is checked first and supplies ContentType and the download file name; a
            // file with metadata but no stream still yields 404.
            var metadata = FilesHelper.GetFileMetadata(id);
            if (metadata == null)
            {
                return NotFound();
            }

            var stream = FilesHelper.GetFileStream(id);
            if (stream == null)
            {
                return NotFound();
            }

            // enableRangeProcessing lets clients request byte ranges of the file. The returned
            // FileStreamResult disposes the stream after writing it.
            return File(stream, metadata.ContentType, metadata.Name, enableRangeProcessing: true);
        }

        [HttpGet("{id}/preview/download")]
        [ProducesResponseType(200)]
        public async Task<IActionResult> DownloadFilePreview(
            Guid id,
            CancellationToken cancellationToken)
        {
            HttpContext.Response.Headers.CacheControl = Microsoft.Net.Http.Headers.CacheControlHeaderValue.NoCacheString;
            var stream = await _filesService.GetFilePreviewStream(id, cancellationToken);
            if (stream == null)
            {
                return NotFound();
            }

            // Every preview is sent as image/jpeg named preview.jpg, whatever the original file
            // type.
            return File(stream, "image/jpeg", "preview.jpg");
        }

        [HttpPost("load")]
        [ProducesResponseType(200)]
        public IActionResult Load([FromBody] string[] ids)
        {
            // Ids are handled in order, and each valid one is queued as soon as it parses. If the
            // third id is invalid, the response is 400 after the first two have already been
            // queued.
            foreach (var id in ids)
            {
                if (Guid.TryParse(id, out var idGuid))
                {
                    _downloadQueue.CheckAndAddFileToDownloadQueue(idGuid);
                }
                else
                {
                    return BadRequest($"{id} is not valid GUID");
                }
            }

            return Ok();
        }

        [HttpGet]
        [ProducesResponseType(200)]
        public FileDto[] GetFilesByFoldersIds([FromQuery] string foldersIds)
        {
            // A null or empty foldersIds query is rejected before the SplitIds extension splits
            // the string into ids for the repository.
            if (string.IsNullOrEmpty(foldersIds))
            {
                throw new ControllerArgumentNullException(nameof(foldersIds));
            }

            return _foldersRepository.GetFilesFromFolders(foldersIds.SplitIds());
        }

    }
}
