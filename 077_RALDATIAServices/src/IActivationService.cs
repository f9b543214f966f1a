/*
 * Contract that activates with a code and returns a wrapped confirm-activation response.
 */
using RALDATIA.Agent.Shared;
using GalraNo.DeviceManagement.Abstractions.Models;
using System.Threading.Tasks;

namespace RALDATIA.Services
{
	public interface IActivationService
	{
		Task<OperationResult<ConfirmActivationResponse>> Activate(string activationCode);

	}
}
