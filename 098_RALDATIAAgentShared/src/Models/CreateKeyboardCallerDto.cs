using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    public class CreateKeyboardCallerDto : CreateKeyboardDto
    {
        public KeyboardCallerType CallerType { get; set; }
    }
}
