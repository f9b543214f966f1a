/*
 * Fetches upcoming meetings for a set of rooms from the room-booking service as JSON. The
 * constructor builds one underlying client from the room-booking base URL, the communication data
 * provider and the failed-requests service, and keeps it for the life of this object.
 * GetMeetingsInFuture passes "Meetings" and "future-meetings" to that client's Request and adds
 * the room ids as a query parameter before deserializing the reply into an array.
 */
using System;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Agent.Shared.Interfaces;
using Flurl;
using Flurl.Http;
using GalraNo.Common.Client.Extensions;
using GalraNo.RoomBooking.Abstractions.Models;
using System.Threading;
using System.Threading.Tasks;
using IPlugin = RALDATIA.Agent.Shared.Interfaces.IPlugin;

namespace RALDATIA.Plugin.RoomBooking
{
    public class GalraNoRoomBookingClient
    {
        private const string RoomBookingUrlKey = "GalraNoClient.RoomBookingUrl";
        private const string MeetingsController = "Meetings";

        public GalraNoRoomBookingClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService)
        {
            // The base URL comes from the "GalraNoClient.RoomBookingUrl" setting, with
            // "roombooking" passed alongside it to the URL helper.
            GalraNoClient = new GalraNoClient(
                galraNoUrlHelper.GetUrl(RoomBookingUrlKey, "roombooking"),
                communicationDataProvider,
                failedRequestsService, 
                null);
        }

        private GalraNoClient GalraNoClient { get; }

        public async Task<MeetingInListDto[]> GetMeetingsInFuture(Guid[] roomIds, CancellationToken cancellationToken)
        {
            // All room ids go into one "roomIds" query parameter, which Flurl encodes; if JoinIds
            // returns null the parameter is dropped rather than sent empty. The whole body is read
            // before deserializing, and the token cancels the HTTP call.
            return await GalraNoClient
                .Request(MeetingsController, "future-meetings")
                .SetQueryParam("roomIds", roomIds.JoinIds(), false, NullValueHandling.Remove)
                .GetJsonAsync<MeetingInListDto[]>(System.Net.Http.HttpCompletionOption.ResponseContentRead, cancellationToken);
        }
    }
}
