namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Answer returned to an external code scanner.
    /// </summary>
    public class CodeScannedResultDto
    {
        public string Code { get; set; }
    }
}
