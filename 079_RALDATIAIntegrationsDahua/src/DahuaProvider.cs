/*
 * Grants a visitor's vehicle temporary access by writing its plate into the Dahua TrafficList.
 * AccessControl takes credentials from the options provider, logs in and gets an updater handle.
 * It then inserts a vehicle record valid from now for the configured number of minutes, throwing
 * InvalidOperationException when any step fails. RegisterTypes wires up the provider, the shared
 * OptionsProvider and a typed HttpClient for DahuaClient. Messages about changed device variables
 * or credentials call Reset on the options provider.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Integrations.Common;
using RALDATIA.Integrations.Dahua.Dto;
using RALDATIA.Messages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Http;
using GalraNo.Common.Client;
using PubSub;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace RALDATIA.Integrations.Dahua
{
    public class DahuaProvider : IAccessControlProvider
    {
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly IOptionsProvider _optionsProvider;
        private readonly ICredentialsProvider _credentialsProvider;
        private readonly IDahuaClient _dahuaClient;

        public DahuaProvider(IOptionsProvider optionsProvider, ISubscriber subscriber, IDahuaClient dahuaClient)
        {
            _optionsProvider = optionsProvider;
            _credentialsProvider = optionsProvider.GetCredentialsProvider();
            _dahuaClient = dahuaClient;

            subscriber.Subscribe<DeviceVariablesChangedMessage>(this, OnDeviceVariablesChangedMessage);
            subscriber.Subscribe<CredentialsUpdatedMessage>(this, OnCredentialsUpdatedMessage);
        }

        public async Task AccessControl(EventDto @event, VisitorDto visitor, EventVisitorDto eventVisitor, CancellationToken cancellationToken)
        {
            var (userName, password) = await _credentialsProvider.GetCredentials(cancellationToken);

            // Each call logs in anew; a null session or null handle aborts with
            // InvalidOperationException before any record is built.
            var session = await _dahuaClient.Login(userName, password, cancellationToken) ?? throw new InvalidOperationException("Login failed.");
            var updaterObjectHandle = await _dahuaClient.GetTrafficListUpdater(session, cancellationToken) ?? throw new InvalidOperationException("GetTrafficListUpdater failed.");

            // For example, a plate "ab-12 3" becomes "AB123". MasterOfCar takes the visitor's
            // company name in place of the DTO default. Both times use local time, and with the
            // default duration of 30 the cancel time is 30 minutes after the begin time.
            var record = new VehicleRecordDto
            {
                // Dahua expects only letters and digits in the plate number -> remove
                // any separators (dashes, spaces, dots, ...).
                PlateNumber = KeepOnlyLettersAndNumbers(eventVisitor.LicensePlate.ToUpper()),

                MasterOfCar = visitor.CompanyName,
                BeginTime = DateTime.Now.ToString(DateTimeFormat),
                CancelTime = DateTime.Now.AddMinutes(_optionsProvider.GetExternalAccessDuration()).ToString(DateTimeFormat),
            };

            var result = await _dahuaClient.InsertVehicle(record, updaterObjectHandle, session, cancellationToken);

            // A false reply from the device is turned into an exception, so callers see every
            // failure the same way.
            if (!result)
            {
                throw new InvalidOperationException("InsertVehicle failed.");
            }
        }

        /// <summary>
        /// IOptionsProvider resolves to the same OptionsProvider singleton registered just before
        /// it, so credentials, base address and Reset all reach one object.
        /// </summary>
        public static void RegisterTypes(IServiceCollection services)
        {
            services.AddSingleton<DahuaProvider>();
            services.AddSingleton<OptionsProvider>();
            services.AddSingleton<IOptionsProvider>(sp => sp.GetRequiredService<OptionsProvider>());
            services.TryAddTransient<BaseAddressHandler<OptionsProvider>>();
            services.TryAddSingleton<HttpBodyLogger>();

            services.AddHttpClient<IDahuaClient, DahuaClient>(client =>
                {
                    client.BaseAddress = new Uri("http://placeholder/");
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                })
                .ConfigurePrimaryHttpMessageHandler(sp =>
                {
                    var handler = new HttpClientHandler();

                    var appSettingsProvider = sp.GetRequiredService<RALDATIA.Common.IAppSettingsProvider>();

                    // When this app setting is on, the handler accepts any server certificate.
                    if (appSettingsProvider.GetDisableServerCertificateValidation())
                    {
                        handler.ServerCertificateCustomValidationCallback = (_, _, _, _) => true;
                    }

                    return handler;
                })
                .AddHttpMessageHandler<BaseAddressHandler<OptionsProvider>>()
                .AddLogger<HttpBodyLogger>();
        }

        /// <summary>
        /// Both handlers only forward to Reset; the message contents are not read.
        /// </summary>
        private void OnDeviceVariablesChangedMessage(DeviceVariablesChangedMessage message)
        {
            _optionsProvider.Reset();
        }

        private void OnCredentialsUpdatedMessage(CredentialsUpdatedMessage message)
        {
            _optionsProvider.Reset();
        }

        /// <summary>
        /// Removes separators/dashes (and any other non letter/digit character) from a string,
        /// since Dahua plate numbers only accept letters and digits.
        /// </summary>
        private static string KeepOnlyLettersAndNumbers(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            // char.IsLetterOrDigit is Unicode-aware, so letters such as Ä and digits of other
            // scripts are kept as well.
            return new string(input.Where(char.IsLetterOrDigit).ToArray());
        }
    }
}
