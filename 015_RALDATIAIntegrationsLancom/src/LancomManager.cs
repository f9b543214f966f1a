/*
 * Builds a voucher request from a device-variable JSON template, fills in a ValidUntil date, and
 * sends it through the Lancom client. The first CSV row returned is mapped to a Voucher, with the
 * network as the login and the voucher code as the password. RegisterTypes wires the client, the
 * options and token services and the handlers that supply the base address and the token. The
 * manager subscribes to device-variable and credential changes. On either change it clears the
 * cached settings and the token, so the next request reloads them.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Integrations.Common;
using RALDATIA.Integrations.Lancom.Interfaces;
using RALDATIA.Messages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using PubSub;
using System.Text.Json.Nodes;
using RALDATIA.Common;

namespace RALDATIA.Integrations.Lancom
{
    public class LancomManager : ILancomManager
    {
        private readonly ILancomClient _lancomClient;
        private readonly IOptionsProvider _optionsProvider;
        private readonly ILancomTokenService _tokenService;

        /// <summary>
        /// Subscriptions keep a reference to this instance; it is registered as a singleton, so it
        /// subscribes only once.
        /// </summary>
        public LancomManager(ILancomClient lancomClient, IOptionsProvider optionsProvider, ISubscriber subscriber, ILancomTokenService tokenService)
        {
            _lancomClient = lancomClient;
            _optionsProvider = optionsProvider;
            _tokenService = tokenService;
            subscriber.Subscribe<DeviceVariablesChangedMessage>(this, OnDeviceVariablesChangedMessage);
            subscriber.Subscribe<CredentialsUpdatedMessage>(this, OnCredentialsUpdatedMessage);
        }

        public async Task<Voucher?> GetVoucher(CancellationToken cancellationToken)
        {
            var validDays = _optionsProvider.GetVoucherValidDays();
            string? payloadTemplate = _optionsProvider.GetVoucherRequestPayload();
            // With validDays null the date is today plus one year; with validDays 30 it is today
            // plus 30 days. Either way it is written as yyyy-MM-dd.
            payloadTemplate = payloadTemplate.ReplacePlaceholder("ValidUntil",((validDays == null)? DateTime.Today.AddYears(1): DateTime.Today.AddDays(validDays.Value)).ToString("yyyy-MM-dd"));
            // Parse returns null only for the JSON literal null; malformed text throws instead of
            // reaching the check below.
            var payload = JsonNode.Parse(payloadTemplate);
            if (payload == null)
            {
                throw new InvalidOperationException("Cannot deserialize payload.");
            }

            var voucherDto = await _lancomClient.GetVoucher(payload, cancellationToken);
            // A reply with no data rows ends up here.
            if (voucherDto == null)
            {
                throw new InvalidOperationException("Voucher not found.");
            }

            return new Voucher
            {
                Login = voucherDto.Network,
                Password = voucherDto.Voucher,
            };
        }

        public static void RegisterTypes(IServiceCollection services)
        {
            services.AddSingleton<ILancomManager, LancomManager>();
            services.AddSingleton<OptionsProvider>();
            // IOptionsProvider resolves to the same OptionsProvider singleton. A Reset through the
            // interface therefore also clears the cache that BaseAddressHandler<OptionsProvider>
            // reads.
            services.AddSingleton<IOptionsProvider>(sp => sp.GetRequiredService<OptionsProvider>());
            services.AddSingleton<ILancomTokenService, TokenService>();
            services
                .TryAddTransient<TokenAuthHandler<ILancomTokenService>>();
            services
                .TryAddTransient<BaseAddressHandler<OptionsProvider>>();
            services.AddHttpClient<ILancomClient, LancomClient>(client =>
                {
                    // Set base address. Absolute URI will be overridden by BaseAddressHandler.
                    client.BaseAddress = new Uri("http://placeholder/");
                    
                })
                .AddHttpMessageHandler<TokenAuthHandler<ILancomTokenService>>()
                .AddHttpMessageHandler<BaseAddressHandler<OptionsProvider>>();

        }
        
        /// <summary>
        /// New device variables may point to other credentials or URLs, so the cached auth data and
        /// the token are both dropped.
        /// </summary>
        private void OnDeviceVariablesChangedMessage(DeviceVariablesChangedMessage message)
        {
            _optionsProvider.Reset();
            _tokenService.ResetToken();
        }

        /// <summary>
        /// Changed credentials invalidate both the cached secret and URL and the token derived from
        /// them.
        /// </summary>
        private void OnCredentialsUpdatedMessage(CredentialsUpdatedMessage message)
        {
            _optionsProvider.Reset();
            _tokenService.ResetToken();
        }
    }
}
