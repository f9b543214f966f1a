namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates which ref safety language rules are enabled for a particular metadata module.
    /// </summary>
    /// <remarks>The presence of C#-style safety rules is indicated by a
    /// <see cref="RefSafetyRulesAttribute"/> on the containing
    /// <see cref="System.Reflection.Module"/> or <see cref="System.Reflection.Assembly"/>.</remarks>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RefSafetyRulesAttribute"/> class.
        /// </summary>
        /// <param name="version">The language version.</param>
        public RefSafetyRulesAttribute(
            int version) => this.Version = version;

        /// <summary>
        /// Gets the language version.
        /// </summary>
        public int Version { get; }
    }
}
