/*
 * Treats a null Guid? and Guid.Empty as the same "no value", converting between them in both
 * directions.
 */
using System;

namespace GalraNo.Common.Extensions
{
    public static class GuidExtensions
    {
        public static bool IsNullOrEmpty(this Guid? guid)
        {
            return guid == null || guid == Guid.Empty;
        }

        public static Guid? NullIfEmpty(this Guid guid)
        {
            return guid == Guid.Empty ? null : guid;
        }
    }
}
