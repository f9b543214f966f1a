/*
 * Contract exposing a read-only company id and hardware name.
 */
using System;

namespace RALDATIA.Services.WebApiListener.UserContext
{
    public interface IUserContextManager
    {
		public Guid CompanyId { get; }
		public string HardwareName { get; }
	}
}
