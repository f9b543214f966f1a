/*
 * Contract that holds the device id, access token and online flag, with async init and token
 * requests.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Services
{
	public interface ICommunicationDataManager
	{
		Guid DeviceId { get; set; }
		string AccessToken { get; set; }
		bool IsApplicationOnlineMode { get; set; }

		Task Init(CancellationToken cancellationToken);
		Task RequestTokensIfNecessary(Guid deviceId);
	}
}
