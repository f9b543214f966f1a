namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Code sent by an external code scanner.
    /// </summary>
    public class CodeScannedDto
    {
        public string Code { get; set; }
    }
}
