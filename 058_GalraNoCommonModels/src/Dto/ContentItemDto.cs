/*
 * Identifies one content item by its type and Guid; the parameterless constructor leaves both at
 * their default values.
 */
using GalraNo.Common.Domain.Enums;

namespace GalraNo.Common.Models.Dto
{
    public class ContentItemDto
    {
        public ContentItemDto()
        { }

        public ContentItemDto(ContentType type, System.Guid id)
        {
            Type = type;
            Id = id;
        }

        public ContentType Type { get; set; }
        public System.Guid Id { get; set; }
    }
}
