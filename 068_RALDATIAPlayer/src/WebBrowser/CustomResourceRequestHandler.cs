using System;
using System.Collections.Generic;
using System.Linq;
using CefSharp;
using CefSharp.Handler;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Helpers;

namespace RALDATIA.Player.WebBrowser
{
	/// <summary>Custom resource request handler.</summary>
	public class CustomResourceRequestHandler : ResourceRequestHandler
	{
		private readonly string _url;
		private readonly HttpMethod _httpMethod;
		private readonly Dictionary<string, string> _headers;
		private readonly Dictionary<string, string> _formData;
		private readonly bool _disablePdfViewerToolbar;

		/// <summary>Constructor.</summary>
		/// <param name="httpMethod">Used HTTP method.</param>
		/// <param name="url">Url for testing.</param>
		/// <param name="headers">Headers list.</param>
		/// <param name="formData"><see cref="HttpMethod.Form"/> body.</param>
		/// <param name="disablePdfViewerToolbar">True if PDF viewer toolbar is disabled.</param>
		public CustomResourceRequestHandler(HttpMethod httpMethod, string url,
			Dictionary<string, string> headers, Dictionary<string, string> formData,
			bool disablePdfViewerToolbar)
		{
			_httpMethod = httpMethod;
			_headers = headers;
			_formData = formData;
			_url = url;
			_disablePdfViewerToolbar = disablePdfViewerToolbar;
		}

		/// <summary>Called just before a resource request is loaded.</summary>
		/// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
		/// <param name="browser">The IBrowser instance, can be used to retrieve the MainFrame and perform other actions.</param>
		/// <param name="frame">The IFrame instance, use the IsMain property to check if the frame is the Main Frame.</param>
		/// <param name="request">The IRequest object - cannot be null.</param>
		/// <param name="callback">when executed an execution continuation is triggered via its IContinue.Continue method.</param>
		/// <returns>To allow the resource to load using the default network loader return CefReturnValue.Continue otherwise if you wish to cancel the loading of the resource
		/// you should return CefReturnValue.Cancel. CefReturnValue.ContinueAsync is a special value to be used in conjunction with IContinue.</returns>
		protected override CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser,
			IFrame frame, IRequest request, IRequestCallback callback)
		{
			if (_headers != null)
			{
				foreach (var (key, value) in _headers)
				{
					// The configured headers are added to every request, including subresources,
					// overwriting any existing value with the same name.
					request.SetHeaderByName(key, value, true);
				}
			}

			// The form POST is applied only to a request whose URL exactly matches the configured
			// URL; a redirect or a different query string is left alone.
			if (request.Url == _url)
			{
				if (_httpMethod == HttpMethod.Form)
				{
					request.Method = "POST";

					if (_formData != null && _formData.Any())
					{
						var postData = new PostData();
						// Keys and values are URL encoded and then joined; {a:1,b:2} gives "a=1&b=2".
						var postBody = string.Join("&", _formData.Select(x =>
							Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value ?? string.Empty)));
						postData.AddData(postBody);
						request.PostData = postData;
						request.SetHeaderByName("Content-Type", "application/x-www-form-urlencoded", true);
					}
				}
			}

			// The toolbar-off marker is added to PDF URLs before they load; PDFs that cannot be
			// recognised by URL are caught in OnResourceResponse.
			if (_disablePdfViewerToolbar && PdfUrlHelper.IsPdfUrl(request.Url))
			{
				request.Url = PdfUrlHelper.AppendToolbarDisabled(request.Url);
			}

			return CefReturnValue.Continue;
		}

		/// <inheritdoc />
		protected override bool OnResourceResponse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
		{
			if (_disablePdfViewerToolbar && frame.IsMain &&
				string.Equals(response.MimeType, "application/pdf", StringComparison.OrdinalIgnoreCase))
			{
				var updatedUrl = PdfUrlHelper.AppendToolbarDisabled(request.Url);
				// The URL is reloaded only when the marker was actually added, so a URL that
				// already carries it does not loop into reloading itself.
				if (updatedUrl != request.Url)
				{
					frame.LoadUrl(updatedUrl);
				}
			}

			// Returning false leaves the request and response unchanged.
			return false;
		}
    }
}
