/*
 * Works out which system proxy HttpClient.DefaultProxy applies to a target URL and whether it can
 * be used. GetSystemProxySettings first checks that a proxy is configured and resolves its URI. It
 * then sends a probe request through a GalraNoHttpClient and looks up a generic credential keyed
 * by the proxy host. Results come back as ProxyParams. A null Error means no proxy is in play,
 * false means usable settings were found, and true means the proxy could not be used.
 */
using System.Net;
using CredentialManagement;

namespace RALDATIA.Agent.GalraNoClient.Extensions

{
	public static class SystemProxyExtensions

	{
		/// <summary>
		/// A proxy counts as set unless its runtime type's full name contains "noproxy", compared
		/// case-insensitively.
		/// </summary>
		public static bool IsSystemProxySet(this IWebProxy proxy)

		{
			return !proxy.GetType().FullName.ToLower().Contains("noproxy");
		}

		/// <summary>
		/// Any exception from the request leaves resp null, so the result is false. A 407 response
		/// is also false, and any other status is true.
		/// </summary>
		public static async Task<bool> IsConnectionOk(string url)

		{
			GalraNoHttpClient client = new GalraNoHttpClient(() => { });
			HttpResponseMessage resp = null;

			try

			{
				resp = await client.GetAsync(url);
			}
			catch (Exception)
			{
			}

			return resp != null && resp.StatusCode != HttpStatusCode.ProxyAuthenticationRequired;
		}

		public static async Task<ProxyParams> GetSystemProxySettings(string toUrl)

		{
			// With no system proxy, Error stays null, which tells callers there is nothing to
			// configure.
			if (!HttpClient.DefaultProxy.IsSystemProxySet())

			{
				return new ProxyParams
				{
					Error = null,
					Message = "System proxy settings for Chromium component in use"
				};
			}

			Uri proxyUri = HttpClient.DefaultProxy.GetProxy(new Uri(toUrl));

			// A proxy that resolves to no URI for this URL is reported the same way as having no
			// proxy.
			if (proxyUri == null)

			{
				return new ProxyParams
				{
					Error = null,
					Message = "System proxy settings for Chromium component in use."
				};
			}

			GalraNoHttpClient client = new GalraNoHttpClient(() => { });
			HttpResponseMessage resp = null;

			// A failed probe is swallowed here. The response is only consulted further down, when
			// no stored credential exists.
			try

			{
				resp = await client.GetAsync(toUrl);
			}
			catch (Exception)
			{
			}

			Credential cred = new Credential
			{
				Target = proxyUri.Host,
				Type = CredentialType.Generic

			};

			// Stored credentials take priority: they are returned even if the probe failed or got
			// a 407.
			bool loaded = cred.Load();

			if (loaded)

			{
				return new ProxyParams
				{
					Error = false,
					Message = $"System proxy settings '{proxyUri.Host}:{proxyUri.Port.ToString()}' for Chromium component in use",
					Host = proxyUri.Host,
					Port = proxyUri.Port.ToString(),
					User = cred.Username,
					Password = cred.Password
				};
			}

			// A 407 with no stored credential means authentication is needed but unavailable, so
			// Error is true.
			if (resp != null && resp.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)

			{
				return new ProxyParams
				{
					Error = true,
					Message = $"Unable to get credintals of proxy '{proxyUri.Host}:{proxyUri.Port.ToString()}' for Chromium component"
				};
			}

			// Any other response means the proxy works without authentication, so host and port
			// are returned without a user.
			if (resp != null)

			{
				return new ProxyParams
				{
					Error = false,
					Message = $"System proxy settings '{proxyUri.Host}:{proxyUri.Port.ToString()}' for Chromium component in use",
					Host = proxyUri.Host,
					Port = proxyUri.Port.ToString()
				};
			}

			// Reached only when the probe threw and no credential was stored.
			return new ProxyParams
			{
				Error = true,
				Message = "Unable to get correct system proxy settings for Chromium component"
			};
		}
	}
}
