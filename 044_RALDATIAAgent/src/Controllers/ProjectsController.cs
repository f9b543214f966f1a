/*
 * Returns the stored JSON configuration of a project identified by a GUID.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Net.Http;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using RALDATIA.Agent.GalraNoClient.Services;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ProjectsController : ControllerBase
    {
        [HttpGet("{id}/config")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        public IActionResult GetProjectConfig(string id)
        {
            // An id that is not a GUID yields 400, and a null or empty stored configuration yields
            // 404. Otherwise the string is sent as-is with a JSON content type.
            if (!Guid.TryParse(id, out var guid))
            {
                return BadRequest();
            }
            var config = FilesHelper.GetProjectConfig(guid);
            if (string.IsNullOrEmpty(config))
            {
                return NotFound();
            }
            return Content(config, "application/json");
        }
    }
}
