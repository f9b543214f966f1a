using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Integrations.If6040;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Plugin.AccessManager;
using RALDATIA.Plugin.CardManager;
using RALDATIA.Plugin.VoucherManager;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

/// <summary>
/// Managers are injected as Lazy, so each one is resolved only when an action reads its Value. A
/// call to one integration never constructs the others.
/// </summary>
[Route("api/[controller]")]
[ApiController]
public class IntegrationsController : ControllerBase
{
    private readonly Lazy<If6040ClientManager> _if6040ClientManager;
    private readonly Lazy<VoucherManager> _voucherManager;
    private readonly Lazy<CardManager> _cardManager;
    private readonly Lazy<AccessControlManager> _accessControlManager;

    public IntegrationsController(
        Lazy<If6040ClientManager> if6040ClientManager,
        Lazy<CardManager> cardManager,
        Lazy<VoucherManager> voucherManager,
        Lazy<AccessControlManager> accessControlManager)
    {
        _if6040ClientManager = if6040ClientManager;
        _cardManager = cardManager;
        _voucherManager = voucherManager;
        _accessControlManager = accessControlManager;
    }

    /// <summary>
    /// Sends an HTTP-request to an external system using an intergration component If6040
    /// </summary>
    /// <param name="dto"> Object with the input parameters for the request </param>
    /// <returns> The response to the HTTP-request </returns>
    [HttpPost("if6040/send-request")]
    public async Task<If6040SendResponseDto> SendRequest(If6040SendRequestDto dto, CancellationToken cancellationToken)
    {
        // Reading Value creates the manager here, so a failure to construct it surfaces as an
        // exception from this action.
        var responseContent = await _if6040ClientManager.Value.SendRequest(dto.Body, cancellationToken);

        return new If6040SendResponseDto()
        {
            Body = responseContent
        };
    }

    /// <summary> Generates a WLAN voucher </summary>
    /// <param name="dto">The object with the voucher parameters to send to the service</param>
    /// <param name="cancellationToken">The cancelation token</param>
    [HttpPost("wlan-vouchers/generate")]
    public async Task<GenerateWlanVoucherResponse> GenerateVoucher(
        GenerateWlanVoucherRequest dto,
        CancellationToken cancellationToken)
    {
        var voucher = await _voucherManager.Value.GetVoucher(dto.Provider, dto.Visitor, cancellationToken);
        // A null voucher covers both an unsupported provider and a failed generation, and the
        // exception does not tell them apart.
        if (voucher == null)
        {
            throw new InvalidOperationException("Voucher provider is not supported or voucher generation failed.");
        }

        // Only the login and password are copied from the voucher into the response.
        return new GenerateWlanVoucherResponse()
        {
            Login = voucher.Login,
            Password = voucher.Password
        };
    }

    /// <summary>
    /// Checks the verification of the card associated with the event registration.
    /// </summary>
    /// <param name="dto">The object representing the request for card verification, containing card data and event details.</param>
    /// <param name="cancellationToken">The cancellation token to cancel the operation if needed.</param>
    /// <remarks>
    /// Returns indication of whether the card is verified successfully along with a reason if the verification fails.
    /// </remarks>
    [HttpPost("card-management/card-verification")]
    public async Task<CardVerificationResponse> CardVerification(
        CardVerificationRequest dto,
        CancellationToken cancellationToken)
    {
        // res.Result becomes VerificationOk, and ErrorMessage is passed through as given.
        var res = await _cardManager.Value.CardVerification(dto.Card, dto.Event, cancellationToken);

        return new CardVerificationResponse
        {
            VerificationOk = res.Result,
            ErrorMessage = res.ErrorMessage
        };
    }

    /// <summary>
    /// Грант доступа
    /// </summary>
    /// <param name="dto">Объект с описанием запроса</param>
    /// <param name="cancellationToken"></param>
    [HttpPost("access-management/access-control")]
    public async Task AccessControl(
        AccessControlRequest dto,
        CancellationToken cancellationToken)
    {
        // There is no response body: success means AccessControl completed without throwing.
        await _accessControlManager.Value.AccessControl(dto.Provider, dto.Event, dto.Visitor, dto.EventVisitor,
            cancellationToken);
    }
}
