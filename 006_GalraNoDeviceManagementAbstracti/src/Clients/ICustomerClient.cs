/*
 * Declares one asynchronous call that returns all customers as a CustomersDto, with an optional
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using GalraNo.DeviceManagement.Abstractions.Models;

// ReSharper disable once CheckNamespace
namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface ICustomerClient
    {
        Task<CustomersDto> GetCustomersAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
