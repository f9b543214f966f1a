using System;

namespace Calrefen
{
    /// <summary>
    /// Describes type of the DataObject value.
    /// </summary>
    public enum DataObjectType
    {
        /// <summary>
        /// Unkown available type -> Failure
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// DataObject is an object (map)
        /// </summary>
        Object = 1,

        /// <summary>
        /// DataObject is an array (list)
        /// </summary>
        Array = 2,

        /// <summary>
        /// DataObject is a standard value
        /// </summary>
        Value = 3,

        Null = Unknown,
    }
}
