/*
 * Signature of callbacks that ProxyItemValidation invokes with a Validation built per event.
 */
namespace Calrefen.ID
{
    public delegate void CustomValidationHandler(Validation datainfo);
}
