/*
 * Plugin reference with a Guid Id and a Name.
 */
using System;

namespace GalraNo.UserManagement.Models
{
    public class PluginDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
