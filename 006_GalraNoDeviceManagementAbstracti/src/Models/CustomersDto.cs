/*
 * A sequence of customers plus a separate long Total, which is set independently of the sequence's
 * length.
 */
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class CustomersDto
{
    public IEnumerable<CustomerDto> Customers { get; set; }
    public long Total { get; set; }
}
