/*
 * Relation between a resource and a user or a role, each held as a nested DTO. The parameterless
 * constructor leaves every member at its default for serializers and object initializers. The
 * four-argument constructor builds a user relation.
 */
using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class ResourceRelationDto
{
    public Guid ResourceId { get; set; }
    public ResourceType ResourceType { get; set; }
    public ResourceRelationType RelationType { get; set; }
    public UserDto User { get; set; }
    public RoleDto Role { get; set; }

    public ResourceRelationDto(){}
    public ResourceRelationDto(Guid resourceId, ResourceType resourceType,
        ResourceRelationType relationType, Guid userId)
    {
        ResourceId = resourceId;
        ResourceType = resourceType;
        RelationType = relationType;
        // Only Id is set on the new UserDto, and Role stays null.
        User = new UserDto{Id = userId };
    }
}
