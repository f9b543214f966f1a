using System;
using System.Collections.Generic;

namespace Calrefen.ID
{
    /// <summary>
    /// Different ItemType of an Item-object
    /// <seealso cref="IDCollect.Success"/>
    /// </summary>
    public enum ItemType
    {

        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Integer of 32 bit signed Int
        /// </summary>
        Int = 1,

        /// <summary>
        /// Long of 64 bit signed Int
        /// </summary>
        BigInt = 2,

        /// <summary>
        /// double
        /// </summary>
        Double = 3,

        /// <summary>
        /// String
        /// </summary>
        String = 4,

        /// <summary>
        /// BlobData
        /// </summary>
        Blob = 5, //Blob of data

        /// <summary>
        /// Map of Items
        /// </summary> 
        Map = 0x10, //mapbased object

        /// <summary>
        /// List of Items
        /// </summary>
        List = 0x11, //Listbased object

    }
}
