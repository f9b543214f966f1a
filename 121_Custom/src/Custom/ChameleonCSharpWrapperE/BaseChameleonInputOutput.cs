/*
 * Base for managed wrappers that each map to one native struct type. A subclass overrides
 * ToStructEquivalent to turn its properties into the struct, or FillWithStructEquivalent to load
 * its properties from one. Either virtual throws NotSupportedException unless it is overridden.
 */
namespace Custom.ChameleonCSharpWrapperE
{
    using static Custom.ChameleonCSharpWrapperE.Internal.TypeUtils;
    using System;

    public class BaseChameleonInputOutput<StructEquivalent>
    {
        /// <summary>
        /// Each read calls ToStructEquivalent again and wraps the result in a new TPointer, so
        /// property changes made before the read are included.
        /// </summary>
        internal TPointer<StructEquivalent> Pointer
        {
            get
            {
                return StructEquivalentToPtr(ToStructEquivalent());
            }
        }

        internal virtual StructEquivalent ToStructEquivalent()
        {
            throw new NotSupportedException();
        }

        internal static TPointer<StructEquivalent> StructEquivalentToPtr(in StructEquivalent structEquivalent)
            => new(structEquivalent);
        internal virtual void FillWithStructEquivalent(in StructEquivalent structEquivalent)
        {
            throw new NotSupportedException();
        }

        internal static TPointer<StructEquivalent> EmptyStructEquivalentPtr()
            => new();

        internal static TArrayPointer<StructEquivalent> EmptyStructEquivalentArray(int elements)
            => new(elements);
    }
}
