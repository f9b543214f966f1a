/*
 * Issues a guest-access voucher. It cleans the visitor name, removes any guest user that already
 * has that name, and fills a configured payload template with the name and a validity window. It
 * then creates the user and reads it back to get the generated login and password. RegisterTypes
 * wires up the manager, the shared OptionsProvider and a typed HttpClient whose handlers take the
 * base URL and credentials from that provider. Device-variable and credential change messages
 * clear the provider's cached data.
 */
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Integrations.Cisco.Dto;
using RALDATIA.Integrations.Common;
using RALDATIA.Messages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using PubSub;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace RALDATIA.Integrations.Cisco;

public class CiscoIseManager : ICiscoIseManager
{
    private const string DateFormat = "MM/dd/yyyy HH:mm";
    private readonly IOptionsProvider _optionsProvider;
    private readonly ICiscoIseClient _ciscoIseClient;

    public CiscoIseManager(
        ICiscoIseClient ciscoIseClient,
        IOptionsProvider optionsProvider,
        ISubscriber subscriber)
    {
        _ciscoIseClient = ciscoIseClient;
        _optionsProvider = optionsProvider;

        // Both subscriptions only reset cached options, so the next request reloads the
        // credentials and base URL.
        subscriber.Subscribe<DeviceVariablesChangedMessage>(this, OnDeviceVariablesChangedMessage);
        subscriber.Subscribe<CredentialsUpdatedMessage>(this, OnCredentialsUpdatedMessage);
    }

    public async Task<Voucher> GetVoucher(string name, CancellationToken cancellationToken)
    {
        name = SanitizeUserName(name);

        // Sanitizing keeps only [A-Za-z0-9_-], so this rejects results such as "" or "__-" that
        // have no letter or digit.
        InvalidRequestDataException.ThrowIfFalse(name.Any(char.IsAsciiLetterOrDigit), "Visitor name contains no characters allowed in a Cisco ISE guest user name.");

        //Workaround because Get Guest thows a HttpRequestException if no user exists.
        try
        {
            var gu = await _ciscoIseClient.GetGuestUser(name, cancellationToken);
            // An empty id falls back to deleting by name.
            if (gu.GuestUser.Id != Guid.Empty)
            {
                await _ciscoIseClient.DeleteGuestUser(gu.GuestUser.Id, cancellationToken);
            }
            else
            {
                await _ciscoIseClient.DeleteGuestUser(name, cancellationToken);

            }
        }
        catch (HttpRequestException e)
        {
            // The exception is swallowed when the status is NotFound, when the message is null, or
            // when the message contains "404". Any other failure propagates.
            if (e.StatusCode != HttpStatusCode.NotFound && e.Message != null && !e.Message.Contains("404"))
            {
                throw;
            }
        }

        var validDays = _optionsProvider.GetVoucherValidDays();
        // Both bounds use local time in MM/dd/yyyy HH:mm form. For example, with validDays 5 and a
        // local time of 14:30, toDate is 14:30 five days later.
        var now = DateTime.UtcNow; // always UTC
        var fromDate = now.ToLocalTime().ToString(
            DateFormat,
            CultureInfo.InvariantCulture);
        var toDate = now.AddDays(validDays).ToLocalTime().ToString(
            DateFormat,
            CultureInfo.InvariantCulture);

        var createJson = _optionsProvider
            .GetVoucherRequestPayload()
            .ReplacePlaceholder("userName", name)
            .ReplacePlaceholder("fromDate", fromDate)
            .ReplacePlaceholder("toDate", toDate)
            .ReplacePlaceholder("validDays", validDays);

        await _ciscoIseClient.CreateGuestUser(createJson, cancellationToken);

        // The created user is read back because the generated login and password only come from
        // this lookup.
        var createdUser = await _ciscoIseClient.GetGuestUser(name, cancellationToken);
        return new Voucher
        {
            Login = createdUser.GuestUser.GuestInfo.UserName,
            Password = createdUser.GuestUser.GuestInfo.Password
        };

    }

    public static void RegisterTypes(IServiceCollection services)
    {

        services.AddSingleton<ICiscoIseManager, CiscoIseManager>();
        // OptionsProvider is registered once and also exposed as IOptionsProvider, so the manager
        // and the handlers share one cache.
        services.AddSingleton<OptionsProvider>();
        services.AddSingleton<IOptionsProvider>(sp => sp.GetRequiredService<OptionsProvider>());

        services.TryAddTransient<BaseAddressHandler<OptionsProvider>>();
        services.TryAddTransient<DynamicAuthHandler<OptionsProvider>>();

        services.AddHttpClient<ICiscoIseClient, CiscoIseClient>(client =>
                {
                    // This address is only a placeholder. The real URL comes from
                    // OptionsProvider.GetBaseAddress through the handler typed on it.
                    client.BaseAddress = new Uri("http://placeholder/");
                    client.DefaultRequestHeaders.Accept.Add(
                        new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                })
            .ConfigurePrimaryHttpMessageHandler(sp =>
            {
                var httpClientHandler = new HttpClientHandler();

                var settings = sp.GetRequiredService<IAppSettingsProvider>();

                // When the setting is on, the callback accepts every server certificate.
                if (settings.GetDisableServerCertificateValidation())
                {
                    httpClientHandler.ServerCertificateCustomValidationCallback = (_, _, _, _) => true;
                }

                return httpClientHandler;
            })
            .AddHttpMessageHandler<DynamicAuthHandler<OptionsProvider>>()
            .AddHttpMessageHandler<BaseAddressHandler<OptionsProvider>>();

    }

    private void OnDeviceVariablesChangedMessage(DeviceVariablesChangedMessage message)
    {
        _optionsProvider.Reset();
    }

    private void OnCredentialsUpdatedMessage(CredentialsUpdatedMessage message)
    {
        _optionsProvider.Reset();
    }

    private string SanitizeUserName(string name)
    {
        // Umlauts are replaced before the FormD decomposition. Otherwise "ä" would split into "a"
        // plus a combining mark, and the regex would leave only "a". For example, "Jörg Müller"
        // becomes "JoergMueller", and "é" ends up as "e".
        string formD = ReplaceUmlauts(name.Normalize(NormalizationForm.FormC))
            .Normalize(NormalizationForm.FormD);
        return Regex.Replace(formD, @"[^A-Za-z0-9_-]", "");

    }

    string ReplaceUmlauts(string text) => text.Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue").Replace("Ä", "Ae").Replace("Ö", "Oe").Replace("Ü", "Ue").Replace("ß", "ss");  

}
