/*
 * Reply envelope with typed params, typed result and the session the device returns.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class RpcResponse<TParams, TResult>
    {
        public TParams? Params { get; set; }
        public TResult? Result { get; set; } 
        public string? Session { get; set; }
    }
}
