using System.ComponentModel.DataAnnotations;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    /// <summary>
    /// Range rejects zero and negatives for both values when validation runs.
    /// </summary>
    public class LockUnlockDto
    {
        /// <summary>
        /// Количество кликов для разблокировки
        /// </summary>
        [Required]
        [Range(1, int.MaxValue)]
        public int Number { get; set; }

        /// <summary>
        /// Количество секунд до автоматической блокировки, в случае бездействия
        /// </summary>
        [Range(1, int.MaxValue)]
        public int AutoLockTime { get; set; }
    }
}
