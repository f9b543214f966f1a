/*
 * Opens and closes external applications through IExternalApplicationsManager. Opening is keyed by
 * the variableName query value and reports in Started what the manager's OpenApplication returns.
 * Closing takes no argument and acts on whatever the manager has running.
 */
using System.Threading.Tasks;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ExternalApplicationsController : ControllerBase
    {
        private readonly IExternalApplicationsManager _applicationsManager;

        public ExternalApplicationsController(IExternalApplicationsManager applicationsManager)
        {
            _applicationsManager = applicationsManager;
        }

        /// <summary>
        /// Открыть внешнее приложение
        /// </summary>
        /// <param name="variableName">Внутреннее имя приложения</param>
        /// <returns></returns>
        [HttpPost("open")]
        public async Task<OpenApplicationResponseDto> OpenApplication(string variableName)
        {
            // Started carries the awaited result of the manager's OpenApplication unchanged.
            return new OpenApplicationResponseDto
            {
                Started = await _applicationsManager.OpenApplication(variableName)
            };
        }

        /// <summary>
        /// Закрыть запущенные внешние приложения
        /// </summary>
        [HttpPost("close")]
        public void CloseApplication()
        {
            // The action returns void, so the client gets an empty 200 response once the manager's
            // call has returned.
            _applicationsManager.CloseApplications();
        }
    }
}
