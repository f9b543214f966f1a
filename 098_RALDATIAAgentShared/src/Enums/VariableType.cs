/*
 * Names the value types a variable can hold: string or double.
 */
namespace RALDATIA.Agent.Shared.Enums;

public enum VariableType
{
    String,
    Double
}
