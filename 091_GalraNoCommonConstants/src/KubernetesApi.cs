/*
 * Fixed values for calling the Kubernetes API from inside a pod: the in-cluster issuer, the
 * mounted service-account file paths, and host names for the API service.
 */
namespace GalraNo.Common.Constants
{
    public static class KubernetesApi
    {
        public const string InternalIssuer = "https://kubernetes.default.svc";
        
        public const string ServiceAccountTokenPath = "/var/run/secrets/kubernetes.io/serviceaccount/token";
        public const string ServiceAccountCaCertPath = "/var/run/secrets/kubernetes.io/serviceaccount/ca.crt";
        public const string ServiceAccountNamespacePath = "/var/run/secrets/kubernetes.io/serviceaccount/namespace";

        /// <summary>
        /// Each entry is a form of the in-cluster API service name, from fully qualified down to
        /// the bare name.
        /// </summary>
        public static readonly string[] InternalHosts = new[]
        {
            "kubernetes.default.svc",
            "kubernetes.default.svc.cluster.local",
            "kubernetes.default",
            "kubernetes"
        };
    }
}
