/*
 * Turns a visitor into a voucher: it fills a configured JSON template with the visitor's details,
 * posts it as a new end user and returns the created user name and password. It also registers
 * this integration's services and, on a credentials-updated message, resets cached settings and
 * the token.
 */
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Messages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using PubSub;
using System.Text.Json;
using System.Text.Json.Nodes;
using RALDATIA.Integrations.Common;

namespace RALDATIA.Integrations.ExtremeCloudIq;

public class ExtremeCloudIqManager : IExtremeCloudIqManager
{
    private readonly IExtremeCloudIqClient _extremeCloudIqClient;
    private readonly IOptionsProvider _optionsProvider;
    private readonly ITokenServiceExtremeCloudIq _tokenService;

    public ExtremeCloudIqManager(IExtremeCloudIqClient extremeCloudIqClient, IOptionsProvider optionsProvider, ISubscriber subscriber, ITokenServiceExtremeCloudIq tokenService)
    {
        _extremeCloudIqClient = extremeCloudIqClient;
        _optionsProvider = optionsProvider;
        _tokenService = tokenService;
        // The subscription lives as long as this singleton; it is never unsubscribed.
        subscriber.Subscribe<CredentialsUpdatedMessage>(this, OnCredentialsUpdatedMessage);
    }

    public async Task<Voucher> GetVoucher(VisitorDto visitor, CancellationToken cancellationToken)
    {
        string payloadTemplate = _optionsProvider.GetVoucherRequestPayload();
        // Null name parts concatenate as empty, so a missing last name leaves a trailing space.
        string fullName = visitor.FirstName + " " + visitor.LastName;
        // Values are JSON-escaped without surrounding quotes, so the template must place each
        // placeholder inside a string literal; a name like Ann "A" becomes Ann \"A\".
        payloadTemplate = payloadTemplate.ReplacePlaceholder("FullName", EncodeJsonString(fullName));
        payloadTemplate = payloadTemplate.ReplacePlaceholder("Company", EncodeJsonString(visitor.CompanyName ?? ""));
        payloadTemplate = payloadTemplate.ReplacePlaceholder("VisitorEmail", EncodeJsonString(visitor.Email ?? ""));
        // Malformed JSON after substitution throws from Parse; a template that is the literal null
        // yields the InvalidOperationException.
        JsonNode payload = JsonNode.Parse(payloadTemplate) ?? throw new InvalidOperationException("Cannot deserialize payload.");
        var response = await _extremeCloudIqClient.CreateEndUser(payload, cancellationToken);
        return new Voucher {Login = response.UserName, Password = response.Password};
    }

    public static void RegisterTypes(IServiceCollection services)
    {
        services.AddSingleton<IExtremeCloudIqManager, ExtremeCloudIqManager>();
        services.AddSingleton<OptionsProvider>();
        // Forwarding to the concrete singleton makes IOptionsProvider and the OptionsProvider
        // injected into TokenService one instance, so Reset clears the cache both use.
        services.AddSingleton<IOptionsProvider>(sp => sp.GetRequiredService<OptionsProvider>());
        services.AddSingleton<ITokenServiceExtremeCloudIq, TokenService>();
        services.TryAddTransient<TokenAuthHandler<ITokenServiceExtremeCloudIq>>();
        services.TryAddTransient<BaseAddressHandler<OptionsProvider>>();
        _ = services
            .AddHttpClient<IExtremeCloudIqClient, ExtremeCloudIqClient>(client =>
            {
                // The placeholder only gives relative paths such as "endusers" an absolute URI
                // before the message handlers run.
                client.BaseAddress = new Uri("http://placeholder/");
            })
            .AddHttpMessageHandler<TokenAuthHandler<ITokenServiceExtremeCloudIq>>()
            .AddHttpMessageHandler<BaseAddressHandler<OptionsProvider>>();
    }

    private static string EncodeJsonString(string value)
    {
        return JsonEncodedText.Encode(value).ToString();
    }

    private void OnCredentialsUpdatedMessage(CredentialsUpdatedMessage message)
    {
        _optionsProvider.Reset();
        _tokenService.ResetToken();
    }
}
