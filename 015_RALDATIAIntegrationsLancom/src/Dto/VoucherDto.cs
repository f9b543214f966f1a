/*
 * Maps one CSV voucher row onto typed properties, matching each column by its German header text
 * rather than by property name.
 */
using CsvHelper.Configuration.Attributes;

namespace RALDATIA.Integrations.Lancom.Dto
{
    public class VoucherDto
    {
        [Name("Gültigkeitsdauer in Tage")]
        public int ValidInDays { get; set; }

        /// <summary>
        /// Parsed from text using the German culture that FromCsv configures.
        /// </summary>
        [Name("Verfallsdatum")]
        public DateOnly ExpireDate { get; set; }

        [Name("Anzahl erlaubter Geräte")]
        public int NumberOfPermittedDevices { get; set; }

        [Name("Netz")]
        public string Network { get; set; } = "";

        [Name("Voucher")]
        public string Voucher { get; set; } = "";
    }
}
