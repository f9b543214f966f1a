/*
 * Names an item by id and OrderItemType, and supplies an equality comparer that treats two such
 * requests as equal when both fields match, so hashed sets or Distinct can collapse duplicates.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentOrderIdRequestDto
    {
        public Guid Id { get; set; }
        public OrderItemType Type { get; set; }
    }
    
    public class ContentOrderIdRequestComparer :
        IEqualityComparer<ContentOrderIdRequestDto>
    {
        public bool Equals(ContentOrderIdRequestDto x,
            ContentOrderIdRequestDto y)
        {
            // The same reference, including two nulls, counts as equal; exactly one null counts as
            // unequal.
            if (Object.ReferenceEquals(x, y))
                return true;
            if (x is null || y is null)
                return false;

            if (x.Id == y.Id
                && x.Type == y.Type)
            {
                return true;
            }

            return false;
        }
        
        public int GetHashCode(ContentOrderIdRequestDto number)
        {
            int idHash =
                number.Id.GetHashCode();

            int typeHash =
                number.Type.GetHashCode();

            // Equal requests give equal hashes, because both parts come from the two fields that
            // Equals compares.
            return idHash ^ typeHash;
        }
    }
}
