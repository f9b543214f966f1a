/*
 * Shared batch size for Guid lists, used by GetDataInPartsHelper.
 */
namespace GalraNo.Common.Models
{
    public static class Request
    {
        public const int GuidParametersBatchSize = 100;
    }
}
