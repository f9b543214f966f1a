namespace RALDATIA.Agent.Shared.Helpers;

public static class PdfUrlHelper
{
    /// <summary>
    /// Null or empty input returns false.
    /// </summary>
    public static bool IsPdfUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
            return false;

        // Check if it's a valid absolute URI
        if (Uri.TryCreate(url, UriKind.Absolute, out Uri? uri))
        {
            return uri.AbsolutePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
        }

        // For relative URLs or paths, strip query params and fragments for the check
        int queryIndex = url.IndexOfAny(new[] { '?', '#' });
        // For "doc.pdf#page=2" this leaves "doc.pdf".
        string pathOnly = queryIndex >= 0 ? url[..queryIndex] : url;

        return pathOnly.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Appends #toolbar=0 to hide the PDF viewer toolbar.
    /// If the URL already has a fragment, appends toolbar=0 to it.
    /// </summary>
    public static string AppendToolbarDisabled(string url)
    {
        int fragmentIndex = url.IndexOf('#');
        if (fragmentIndex < 0)
        {
            return url + "#toolbar=0";
        }

        string baseUrl = url[..fragmentIndex];
        string fragment = url[(fragmentIndex + 1)..];

        // Check if toolbar param already exists
        string[] parts = fragment.Split('&');
        bool hasToolbar = false;
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].StartsWith("toolbar=", StringComparison.OrdinalIgnoreCase))
            {
                // An existing toolbar value is overwritten, so "a.pdf#toolbar=1&page=2" becomes
                // "a.pdf#toolbar=0&page=2".
                parts[i] = "toolbar=0";
                hasToolbar = true;
            }
        }

        if (hasToolbar)
        {
            return baseUrl + "#" + string.Join("&", parts);
        }

        // With a fragment but no toolbar entry, it is appended, so "a.pdf#page=2" becomes
        // "a.pdf#page=2&toolbar=0".
        return url + "&toolbar=0";
    }
}
