/*
 * Describes one named variable: its type, the path to read it from and an output format string.
 */
using System;
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    public class ResponseSchemaItem
    {
        public string VariableName { get; set; }
        public VariableType Type { get; set; }
        public string Path { get; set; }
        public string OutputFormat { get; set; }
    }
}
