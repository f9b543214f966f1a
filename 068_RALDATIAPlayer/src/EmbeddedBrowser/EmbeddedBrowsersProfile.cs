/*
 * AutoMapper profile that turns an `AddBrowserDto` into `ChromiumViewModelOptions`. It converts
 * the zoom percentage to a zoom level, leaves `ResetCookies` unmapped, and deserializes JSON
 * strings into dictionaries, with an empty or null string giving null.
 */
using AutoMapper;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Player.WebBrowser;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace RALDATIA.Player.EmbeddedBrowser
{
    public class EmbeddedBrowsersProfile : Profile
    {
        public EmbeddedBrowsersProfile()
        {
            CreateMap<AddBrowserDto, ChromiumViewModelOptions>()
               .ForMember(d => d.ZoomLevel, o => o.MapFrom(s => ZoomPercentageToLevel(s.ZoomPercentage)))
               .ForMember(d => d.ResetCookies, o => o.Ignore());
            // Headers and FormData come as JSON objects of name/value pairs.
            CreateMap<string, Dictionary<string, string>>()
               .ConvertUsing(s => string.IsNullOrEmpty(s) ? null : JsonSerializer.Deserialize<Dictionary<string, string>>(s, (JsonSerializerOptions)null));
        }

        /// <summary>
        /// The level is a power of 1.2: 100% gives 0, 120% gives 1 and 144% gives 2. A value of 0%
        /// gives -Infinity and a negative value gives NaN; both become 0.
        /// </summary>
        private double ZoomPercentageToLevel(double percentageValue)
        {
            var value = Math.Log(percentageValue / 100, 1.2);

            return double.IsNaN(value) || double.IsInfinity(value) ? 0 : value;
        }
    }
}
