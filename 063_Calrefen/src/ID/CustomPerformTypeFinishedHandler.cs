/*
 * Signature of callbacks that ProxyItemPerformTypeFinished invokes with a PerformTypeFinishedInfo.
 */
namespace Calrefen.ID
{
    public delegate void CustomPerformTypeFinishedHandler(PerformTypeFinishedInfo datainfo);
}
