/*
 * Base for managed wrappers that convert to and from a struct of type StructEquivalent used in
 * native calls. Subclasses override ToStructEquivalent to send data and FillWithStructEquivalent
 * to receive it. Either method left unoverridden throws NotSupportedException. Pointer builds a
 * fresh struct on every read, so later property changes do not reach a pointer taken earlier.
 */
using System;

using ChameleonCSharpWrapper.Internal;

namespace ChameleonCSharpWrapper
{
    public class BaseChameleonInputOutput<StructEquivalent>
    {
        internal TypeUtils.TPointer<StructEquivalent> Pointer
        {
            get
            {
                StructEquivalent structEquivalent = ToStructEquivalent();
                return StructEquivalentToPtr(structEquivalent);
            }
        }

        internal virtual StructEquivalent ToStructEquivalent()
        {
            throw new NotSupportedException();
        }

        internal static TypeUtils.TPointer<StructEquivalent> StructEquivalentToPtr(in StructEquivalent structEquivalent) => new TypeUtils.TPointer<StructEquivalent>(structEquivalent);

        internal virtual void FillWithStructEquivalent(in StructEquivalent structEquivalent)
        {
            throw new NotSupportedException();
        }

        internal static TypeUtils.TPointer<StructEquivalent> EmptyStructEquivalentPtr() => new TypeUtils.TPointer<StructEquivalent>();

        internal static TypeUtils.TArrayPointer<StructEquivalent> EmptyStructEquivalentArray(int elements) => new TypeUtils.TArrayPointer<StructEquivalent>(elements);
    }
}
