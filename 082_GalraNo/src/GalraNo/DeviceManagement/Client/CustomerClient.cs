/*
 * Fetches the customer list with one GET on the customers path through the injected HttpClient,
 * read as CustomersDto; no query parameters are added.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Abstractions.Models;
 
namespace GalraNo.DeviceManagement.Client;
 
public class CustomerClient : ICustomerClient
{
    private readonly HttpClient _httpClient;
 
    public CustomerClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }
 
    public async Task<CustomersDto> GetCustomersAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
        // The caller's token is handed on to the Get extension.
        return await _httpClient.Get<CustomersDto>("customers", cancellationToken);
    }
}
