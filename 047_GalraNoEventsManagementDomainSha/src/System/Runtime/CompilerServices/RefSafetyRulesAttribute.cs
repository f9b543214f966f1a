/*
 * Declares an internal attribute allowed once per module and not inherited, storing its
 * constructor argument in the read-only Version field.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version) => this.Version = version;
    }
}
