/*
 * Describes one content item to play: its id, content type, optional parameter, play type and an
 * AllowClosing flag. Equality and hashing use Id, Type, Parameter and ContentPlayType, but not
 * AllowClosing. So two items that differ only in AllowClosing are equal. Parameter feeds the hash
 * and has a setter, so it must not change while an instance sits in a hash-based set or dictionary
 * key.
 */
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.GalraNoClient.Models

{
    public class ContentToPlay
    {
        public ContentToPlay(Guid id, ContentType type, string? parameter, ContentPlayType contentPlayType)

        {
            Id = id;
            Type = type;
            Parameter = parameter;
            ContentPlayType = contentPlayType;
        }

        public Guid Id { get; }
        public ContentType Type { get; }
        public string? Parameter { get; set; }

        public bool AllowClosing { get; set; }

        public ContentPlayType ContentPlayType { get; }

        public override bool Equals(object? obj)

        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so a derived instance never equals a base
            // instance even with the same fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ContentToPlay)obj);
        }

        public bool Equals(ContentToPlay? other)

        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals treats two null Parameters as equal and compares strings by
            // value.
            return Id == other.Id && Type == other.Type && Equals(Parameter, other.Parameter) && ContentPlayType == other.ContentPlayType;
        }

        public override int GetHashCode()

        {
            // Unchecked lets the multiply-by-397 mixing wrap on overflow instead of throwing. A
            // null Parameter contributes 0.
            unchecked
            {
                int hashCode = Id.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Type;
                hashCode = (hashCode * 397) ^ (Parameter != null ? Parameter.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ContentPlayType.GetHashCode();

                return hashCode;
            }
        }
    }
}
