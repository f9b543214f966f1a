/*
 * Controls the on-screen virtual keyboard. Create and Close register and release a keyboard caller
 * through IKeyboardCallerCheckService, keyed by the caller type in the request. Open,
 * ChangeLanguage and theme go straight to IVirtualKeyboardService.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class KeyboardController : ControllerBase
    {
        private readonly IVirtualKeyboardService _virtualKeyboard;
        private readonly IKeyboardCallerCheckService _keyboardCallerCheckService;

        public KeyboardController(
            IVirtualKeyboardService virtualKeyboard,
            IKeyboardCallerCheckService keyboardCallerCheckService)
        {
            _virtualKeyboard = virtualKeyboard;
            _keyboardCallerCheckService = keyboardCallerCheckService;
        }

        [HttpPost("Create")]
        public void Create(CreateKeyboardCallerDto request)
        {
            // The whole request is passed together with its CallerType, so the service receives
            // the type both inside the DTO and as a separate argument.
            _keyboardCallerCheckService.Create(request, request.CallerType);
        }

        [HttpPut("Close")]
        public void Close(CloseKeyboardCallerDto request)
        {
            // Close identifies the caller only by CallerType; no other field of the request is
            // used.
            _keyboardCallerCheckService.Close(request.CallerType);
        }

        [HttpPut("Open")]
        public void Open()
        {
            _virtualKeyboard.Open();
        }

        [HttpPut("ChangeLanguage")]
        public void ChangeLanguage(LanguageDto language)
        {
            _virtualKeyboard.SetLanguage(language.Language);
        }

        [HttpPut("theme")]
        public void SetTheme(KeyboardThemeDto dto)
        {
            _virtualKeyboard.SetTheme(dto);
        }
    }
}
