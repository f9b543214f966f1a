/*
 * Calls the visitors endpoints of the events management API over an injected HttpClient whose base
 * address is set by the caller. Most methods build a path under the relative ControllerUrl, add
 * query parameters through the shared string extensions, and pass the request to the shared
 * HttpClient helpers, which send it and read the reply. UpdatePhoto is the exception: it builds
 * its own multipart request and checks the response itself. The class keeps no state beyond the
 * client, so one instance can serve all three interfaces it implements.
 */
using System.Globalization;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Import;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.EventsManagement.Abstractions.Models.Import;

namespace GalraNo.EventsManagement.Client;

public class VisitorsClient : IVisitorsClientAgent, IVisitorsClient, IVisitorsApiKeyClient
{
	private readonly HttpClient _httpClient;

	public VisitorsClient(HttpClient httpClient)
	{
		_httpClient = httpClient;
		// Raises the timeout for every call made through this client to three minutes. HttpClient
		// rejects a Timeout change once it has sent a request, so this must stay in the
		// constructor.
		_httpClient.Timeout = TimeSpan.FromMinutes(3);
	}

	public async Task UpdatePhoto(string firstName, string lastName, DateTime dayOfBirth, string fileName, Stream stream, CancellationToken cancellationToken)
	{
		var httpRequest = new HttpRequestMessage(HttpMethod.Put, $"{ControllerUrl}/photo");
		// The file part and the three identity fields travel in one multipart body under the field
		// names the server reads. DayOfBirth uses the invariant culture, so the text does not
		// depend on the caller's locale; 14 May 1990 becomes "05/14/1990 00:00:00".
		var formData = new MultipartFormDataContent
			{
				{ new StreamContent(stream), "file", fileName},
				{ new StringContent(firstName), "FirstName" },
				{ new StringContent(lastName), "LastName" },
				{ new StringContent(dayOfBirth.ToString(CultureInfo.InvariantCulture)), "DayOfBirth" },
			};

		httpRequest.Content = formData;
		var httpResponse = await _httpClient.SendAsync(httpRequest, cancellationToken);

		// This method sends through SendAsync directly, so the status check is done here by the
		// shared extension instead of inside the Get/Post/Put helpers.
		await httpResponse.EnsureSuccessStatusCodeReadContent();
	}

	public Task UpdateExternalId(Guid id, string externalId, CancellationToken cancellationToken)
	{
		var url = $"{ControllerUrl}/{id}/external-id";

		var data = new UpdateVisitorExternalIdDto
		{
			ExternalId = externalId,
		};

		return _httpClient.Put(url, data, cancellationToken);
	}

	public async Task<VisitorDto> GetVisitor(Guid id, bool getDeleted, CancellationToken cancellationToken)
	{
		// The query parameter name comes from nameof, so renaming the argument changes the URL the
		// server receives.
		return await _httpClient.Get<VisitorDto>($"{ControllerUrl}/{id}".AddParameter(nameof(getDeleted), getDeleted), cancellationToken);
	}

	public async Task<QueryList<VisitorForListDto>> GetVisitors(string filter, bool includeAssets, CancellationToken cancellationToken)
	{
		// filter goes through AddParameterIfDefined, while includeAssets is always appended
		// through AddParameter whatever its value.
		var url = ControllerUrl.AddParameterIfDefined(nameof(filter), filter).AddParameter(nameof(includeAssets), includeAssets);
		return await _httpClient.Get<QueryList<VisitorForListDto>>(url, cancellationToken);
	}

	public Task<Guid[]> GetVisitorsIds(string filter, CancellationToken cancellationToken)
	{
		// Same filter handling as GetVisitors, but on the ids path, which returns only
		// identifiers.
		var url = $"{ControllerUrl}/ids".AddParameterIfDefined(nameof(filter), filter);
		return _httpClient.Get<Guid[]>(url, cancellationToken);
	}

	public async Task<VisitorHistoryDto> GetVisitorsHistoryItem(Guid id, CancellationToken cancellationToken)
	{
		return await _httpClient.Get<VisitorHistoryDto>($"{ControllerUrl}/history/{id}", cancellationToken);
	}

	public async Task<VisitorCheckInBarcodeResultDto> CheckInEventVisitor(VisitorCheckInOutBarcodeDto data, CancellationToken cancellationToken)
	{
		return await _httpClient.Post<VisitorCheckInBarcodeResultDto>(ControllerUrl + "/check-in/barcode", data, cancellationToken);
	}

	public async Task<VisitorCheckOutBarcodeResultDto> CheckOutEventVisitor(VisitorCheckInOutBarcodeDto data, CancellationToken cancellationToken)
	{
		return await _httpClient.Post<VisitorCheckOutBarcodeResultDto>(ControllerUrl + "/check-out/barcode", data, cancellationToken);
	}

	/// <summary>
	/// Sends the whole array in one POST and gets back a single result array for all the cards.
	/// </summary>
	public async Task<VisitorCheckOutCardResultDto[]> CheckOutEventVisitorByCardIds(VisitorCheckOutCardDto[] checkOuts, CancellationToken cancellationToken)
	{
		return await _httpClient.Post<VisitorCheckOutCardResultDto[]>(ControllerUrl + "/check-out/cards", checkOuts, cancellationToken);
	}

	public async Task<Guid> CreateOrUpdateVisitor(VisitorPropertiesDto dto, CancellationToken cancellationToken)
	{
		return await _httpClient.Post<Guid>(ControllerUrl + "/create-or-update", dto, cancellationToken);
	}

	public async Task UpdateVisitor(Guid id, UpdateVisitorDto dto, CancellationToken cancellationToken)
	{
		await _httpClient.Put($"{ControllerUrl}/{id}", dto, cancellationToken);
	}

	public Task<ImportResult> ImportVisitors(ImportData importData, CancellationToken cancellationToken)
	{
		return _httpClient.Post<ImportResult>(ControllerUrl + "/import", importData, cancellationToken);
	}

	public Task<string[]> GetImportVisitorsExpectedFields(CancellationToken cancellationToken)
	{
		return _httpClient.Get<string[]>(ControllerUrl + "/import/expected-fields", cancellationToken);
	}

	/// <summary>
	/// Relative path with no leading slash, so it is appended to the base address path instead of
	/// replacing it. Being static readonly, it is set before any instance exists, even though it is
	/// declared mid-class.
	/// </summary>
	private static readonly string ControllerUrl = "Visitors";

	public async Task<VisitorNameDto[]> GetNames(Guid[] ids, bool includeDeleted = false, CancellationToken cancellationToken = default)
	{
		// The ids array is handed whole to AddParameter, and includeDeleted defaults to false when
		// the caller omits it.
		var url = (ControllerUrl + "/names").AddParameter(nameof(ids), ids).AddParameter(nameof(includeDeleted), includeDeleted);
		return await _httpClient.Get<VisitorNameDto[]>(url, cancellationToken);
	}

}
