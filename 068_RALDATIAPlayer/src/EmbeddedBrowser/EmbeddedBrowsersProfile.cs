using AutoMapper;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Player.WebBrowser;
using System;

namespace RALDATIA.Player.EmbeddedBrowser
{
    /// <summary>
    /// AutoMapper profile. ZoomLevel is computed from ZoomPercentage; the other members map by
    /// name.
    /// </summary>
    public class EmbeddedBrowsersProfile : Profile
    {
        public EmbeddedBrowsersProfile()
        {
            CreateMap<AddBrowserDto, ChromiumViewModelOptions>()
               .ForMember(d => d.ZoomLevel, o => o.MapFrom(s => ZoomPercentageToLevel(s.ZoomPercentage)));
        }

        /// <summary>
        /// Zoom level is the base-1.2 log of the scale: 100% gives 0 and 144% gives 2. Zero or
        /// negative input gives Infinity or NaN, which becomes 0.
        /// </summary>
        private double ZoomPercentageToLevel(double percentageValue)
        {
            var value = Math.Log(percentageValue / 100, 1.2);

            return double.IsNaN(value) || double.IsInfinity(value) ? 0 : value;
        }
    }
}
