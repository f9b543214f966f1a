/*
 * Manages embedded browser windows through IEmbeddedBrowsersManager. Hosts are looked up by id to
 * add a browser or close all of their browsers. Individual browsers are looked up by id to close,
 * move or redirect them. Host operations answer 400 when the host id is unknown, while browser
 * operations answer 200 even when the browser id is unknown.
 */
using System;
using RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser;
using RALDATIA.Agent.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmbeddedBrowsersController : ControllerBase
    {
        private readonly IEmbeddedBrowsersManager _embeddedBrowsersManager;

        public EmbeddedBrowsersController(IEmbeddedBrowsersManager embeddedBrowsersManager)
        {
            _embeddedBrowsersManager = embeddedBrowsersManager;
        }

        [HttpPost("hosts/{hostId}/addBrowser")]
        public ActionResult<AddBrowserResultDto> AddBrowser(Guid hostId, [FromBody] AddBrowserDto data)
        {
            var host = _embeddedBrowsersManager.GetHost(hostId);
            if (host == null)
            {
                return BadRequest("Host not found");
            }

            // BrowserId is the value produced by the host's AddBrowser for the posted
            // AddBrowserDto.
            return Ok(new AddBrowserResultDto
            {
                BrowserId = host.AddBrowser(data)
            });
        }

        [HttpPut("hosts/{hostId}/closeBrowsers")]
        public ActionResult CloseBrowsers(Guid hostId)
        {
            var host = _embeddedBrowsersManager.GetHost(hostId);
            if (host == null)
            {
                return BadRequest("Host not found");
            }

            host.CloseBrowsers();

            return Ok();
        }

        [HttpPut("{browserId}/close")]
        public ActionResult CloseBrowser(Guid browserId)
        {
            var browser = _embeddedBrowsersManager.GetBrowser(browserId);
            // An unknown browser id is answered with 200 rather than an error. The same holds in
            // Move and Redirect, so none of the three browser endpoints reports a missing browser.
            if (browser == null)
            {
                return Ok();
            }

            browser.Close();
            return Ok();
        }

        [HttpPut("{browserId}/move")]
        public ActionResult MoveBrowser(Guid browserId, [FromBody] MoveBrowserDto data)
        {
            var browser= _embeddedBrowsersManager.GetBrowser(browserId);
            if (browser == null)
            {
                return Ok();
            }

            browser.Move(data);

            return Ok();
        }

        [HttpPut("{browserId}/redirect")]
        public ActionResult RedirectBrowser(Guid browserId, [FromBody] RedirectBrowserDto data)
        {
            var browser = _embeddedBrowsersManager.GetBrowser(browserId);
            if (browser == null)
            {
                return Ok();
            }

            browser.Redirect(data);

            return Ok();
        }
    }
}
