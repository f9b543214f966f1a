using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    public class CloseKeyboardCallerDto
    {
        public KeyboardCallerType CallerType { get; set; }
    }
}
