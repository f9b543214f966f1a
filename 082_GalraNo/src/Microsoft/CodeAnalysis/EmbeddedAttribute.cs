namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that a type has been compiled into another assembly
    /// and should not be exposed to user code.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    { }
}
