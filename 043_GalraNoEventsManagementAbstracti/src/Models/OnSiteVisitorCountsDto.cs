/*
 * Carries one named item's on-site visitor total and an array of per-type counts, identified by a
 * Guid through IModelWithId.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class OnSiteVisitorCountsDto : IModelWithId
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public int OnSiteVisitorsCount { get; set; }

    public OnSiteVisitorTypeCountsDto[] OnSiteVisitorTypeCounts { get; set; }
}
