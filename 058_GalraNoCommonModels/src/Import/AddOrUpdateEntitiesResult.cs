/*
 * Import counts, paired with a list of input DTO and entity tuples.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.Common.Models.Import
{
    public class AddOrUpdateEntitiesResult<TEntity, TEntityDto>
    {
        public ImportResult ImportResult { get; set; }
        public List<Tuple<TEntityDto, TEntity>> DbEntities { get; set; }
    }
}
