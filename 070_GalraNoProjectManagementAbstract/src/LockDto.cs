/*
 * Carries a single password string for a lock request.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class LockDto
    {
        public string Password { get; set; }
    }
}
