/*
 * Sends the voucher request to the voucher API and turns the CSV reply into a voucher row.
 * GetVoucher posts the already built JSON payload through the injected HttpClient and hands the
 * raw text to FromCsv. FromCsv reads only the first data row. Base address and authentication come
 * from the message handlers attached at registration.
 */
using CsvHelper;
using CsvHelper.Configuration;
using RALDATIA.Integrations.Lancom.Dto;
using RALDATIA.Integrations.Lancom.Interfaces;
using GalraNo.Common.Client.Extensions;
using System.Globalization;
using System.Text.Json.Nodes;

namespace RALDATIA.Integrations.Lancom
{
    public class LancomClient: ILancomClient
    {
        private readonly HttpClient _httpClient;

        public LancomClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<VoucherDto?> GetVoucher(JsonNode payload, CancellationToken cancellationToken)
        {
            // Make HTTP POST request.
            var voucherContent = await _httpClient.Post<string>(String.Empty, payload, cancellationToken);

            // Deserialize the response content.
            var voucher = LancomClientExtension.FromCsv(voucherContent);

            return voucher;
        }
    }

    public static class LancomClientExtension
    {
        /// <summary>
        /// Returns null when the content has a header but no data rows.
        /// </summary>
        public static VoucherDto? FromCsv(string voucherCsvContent)
        {
            using var reader = new StringReader(voucherCsvContent);
            
            // The comma delimiter is set explicitly because the German culture's default list
            // separator would otherwise be used.
            var config = new CsvConfiguration(CultureInfo.GetCultureInfo("De-de"))
            {
                Delimiter = ",", 
                HasHeaderRecord = true, 
                PrepareHeaderForMatch = args => args.Header.Trim()
            };

            using var csv = new CsvReader(reader, config);
            // GetRecords is lazy, so FirstOrDefault must run here, before the reader and the
            // CsvReader are disposed at the end of the method.
            return csv.GetRecords<VoucherDto>().FirstOrDefault();
        }
    }
}
