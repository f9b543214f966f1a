/*
 * Holds one claim as a pair of type and value strings, set through a constructor or the
 * properties.
 */
using System;

namespace GalraNo.UserManagement.Domain.Shared
{
    public class ClaimData
    {
        /// <summary>
        /// Leaves both properties null until they are assigned.
        /// </summary>
        public ClaimData() { }
        public ClaimData(string type, string value)
        {
            Type = type;
            Value = value;
        }

        public string Type { get; set; }
        public string Value { get; set; }
    }
}
