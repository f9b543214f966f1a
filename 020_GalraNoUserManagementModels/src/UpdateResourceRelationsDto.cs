/*
 * Relation update for one resource and relation type that lists user and role Guids in two arrays,
 * instead of the nested objects of ResourceRelationDto.
 */
using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class UpdateResourceRelationsDto
{
    public Guid   ResourceId   { get; set; }
    public ResourceType ResourceType { get; set; }
    public ResourceRelationType RelationType { get; set; }
    public Guid[] UsersIds { get; set; }
    public Guid[] RolesIds { get; set; }
}
