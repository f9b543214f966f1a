/*
 * Declares two language list calls, each returning QueryList<LanguageDto>.
 */
using GalraNo.Common.Models;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface ILanguageClientAgent
    {
        Task<QueryList<LanguageDto>> GetLanguagesAsync(System.Threading.CancellationToken cancellationToken = default);
        /// <summary>
        /// startIndex and endIndex are optional and both default to null.
        /// </summary>
        Task<QueryList<LanguageDto>> GetLanguages(int? startIndex = null, int? endIndex = null, System.Threading.CancellationToken cancellationToken = default);
    }
}
