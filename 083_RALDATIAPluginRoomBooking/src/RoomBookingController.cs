/*
 * Serves the future meetings for the room or rooms configured on this device. The room ids come
 * from the "room_ID" device variable of the "roomBooking" plugin, are split on "|" and parsed as
 * GUIDs. They are then sent through the health service to the room-booking client. A missing
 * variable, a missing value, a bad GUID or a null reply all surface as
 * InvalidConfigurationException.
 */
using System;
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using Microsoft.AspNetCore.Mvc;
using GalraNo.RoomBooking.Abstractions.Models;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Plugin.RoomBooking
{
    [Route("api/[controller]")]
    [ApiController]
    public class RoomBookingController : ControllerBase
    {
        private readonly GalraNoRoomBookingClient _galraNoRoomBookingClient;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IHealthService _healthService;

        public RoomBookingController(GalraNoRoomBookingClient galraNoRoomBookingClient, IDeviceInfoProvider deviceInfoProvider, IHealthService healthService)
        {
            _galraNoRoomBookingClient = galraNoRoomBookingClient;
            _deviceInfoProvider = deviceInfoProvider;
            _healthService = healthService;
        }

        /// <summary>
        /// Get future meetings for configured room(s)
        /// </summary>
        [HttpGet("MeetingsInFuture")]
        [HttpGet("future-meetings")]
        public async Task<MeetingInListDto[]> GetMeetingsInFuture(CancellationToken cancellationToken = default)
        {
            // Only the first matching variable is used if several exist.
            var roomIdVariable = _deviceInfoProvider.DeviceVariables.FirstOrDefault(v => v.PluginName == "roomBooking" && v.Name == "room_ID");
            InvalidConfigurationException.ThrowIfTrue(roomIdVariable == null, "'room_ID' variable is not defined");
            Debug.Assert(roomIdVariable != null, nameof(roomIdVariable) + " != null");
            InvalidConfigurationException.ThrowIfTrue(!roomIdVariable.Values.Any(), "'room_ID' variable value is not defined");

            var roomIds = new List<Guid>();
            // Only the first value is read; "a|b" gives two strings, and an empty value gives one
            // empty string, which then fails parsing.
            var roomIdStrings = roomIdVariable.Values.First().Value.ToString().Split("|");

            foreach (var roomIdString in roomIdStrings)
            {
                // One bad entry rejects the whole request, so no partial set of rooms is ever
                // queried.
                InvalidConfigurationException.ThrowIfTrue(!Guid.TryParse(roomIdString, out var roomId), "'room_ID' variable cannot be parsed as GUID");
                roomIds.Add(roomId);
            }

            // The list is copied to an array because the client takes Guid[].
            var meetings = await _healthService.CallPlatformApi(() => _galraNoRoomBookingClient.GetMeetingsInFuture(roomIds.ToArray(), cancellationToken), "Get meetings");
            InvalidConfigurationException.ThrowIfTrue(meetings == null, "Error getting meetings from GalraNo server");

            return meetings;
        }
    }
}
