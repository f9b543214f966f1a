/*
 * Signature of callbacks that ProxyItemField invokes with a Field per event.
 */
namespace Calrefen.ID
{
    public delegate void CustomFieldHandler(Field datainfo);
}
