/*
 * Request envelope: method name, typed params, request id and optional session.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class RpcRequest<T>
    {
        public string Method { get; set; } = string.Empty;
        public T Params { get; set; } = default!;
        public int Id { get; set; }
        public string? Session {get;set;}
    }
}
