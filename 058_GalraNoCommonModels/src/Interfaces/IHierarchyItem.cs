/*
 * Tree node with an id, a name and a settable array of children of type T.
 */
using System;

namespace GalraNo.Common.Models.Interfaces
{
    public interface IHierarchyItem<T>
    {
        public Guid Id { get; }

        public string Name { get; }

        public T[] Children { get; set; }
    }
}
