using System;
using System.Collections.Generic;
using System.Linq;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// A device variable as the agent stores it (from the platform's DeviceVariableDto, or made
    /// locally from a data source, then with ParentId set). Values are keyed by language.
    /// Two variables are equal when all fields and all values are equal, so stored and received
    /// lists compare with SequenceEqual.
    /// </summary>
    public class DeviceVariable : IEquatable<DeviceVariable>
    {
        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
        public DeviceVariableType Type { get; set; }
        public string Name { get; set; }
        public string PluginName { get; set; }
        public string Description { get; set; }
        public IDictionary<string, object> Values { get; set; } = new Dictionary<string, object>();

        public DeviceVariable Clone()
        {
            var clone = (DeviceVariable)MemberwiseClone();
            clone.Values = Values == null ? null : new Dictionary<string, object>(Values);
            return clone;
        }

        public bool Equals(DeviceVariable other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id && ParentId == other.ParentId && Type == other.Type && Name == other.Name
                   && PluginName == other.PluginName && Description == other.Description && ValuesEqual(Values, other.Values);
        }

        private static bool ValuesEqual(IDictionary<string, object> a, IDictionary<string, object> b)
        {
            if (a == null || b == null) return a == b;
            return a.Count == b.Count && a.All(kv => b.TryGetValue(kv.Key, out var v) && Equals($"{kv.Value}", $"{v}"));
        }

        public override bool Equals(object obj) => Equals(obj as DeviceVariable);

        public override int GetHashCode() => HashCode.Combine(Id, ParentId, Name);

        public static bool operator ==(DeviceVariable left, DeviceVariable right) => left?.Equals(right) ?? right is null;

        public static bool operator !=(DeviceVariable left, DeviceVariable right) => !(left == right);
    }
}
