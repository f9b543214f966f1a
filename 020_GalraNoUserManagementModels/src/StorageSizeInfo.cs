/*
 * Used and total storage as long values.
 */
namespace GalraNo.UserManagement.Models
{
    public class StorageSizeInfo
    {
        public long UsedStorageSize { get; set; }
        public long StorageSize { get; set; }
    }
}
