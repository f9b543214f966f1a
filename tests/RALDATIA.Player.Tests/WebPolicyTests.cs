using System;
using System.IO;
using System.Threading;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Player;
using RALDATIA.Player.WebBrowser;
using Xunit;

namespace RALDATIA.Player.Tests;

/// <summary>Web policy of the embedded browsers.</summary>
public class WebPolicyTests : IDisposable
{
    private readonly string _cookies = Path.Combine(Path.GetTempPath(), "player-cookies-" + Guid.NewGuid().ToString("N"));

    public WebPolicyTests()
    {
        Directory.CreateDirectory(_cookies);
        FilesHelper.CookiesPath = _cookies;
    }

    public void Dispose() => Directory.Delete(_cookies, true);

    [Fact]
    public void WhiteListWinsOverBlackList_AndUnlistedUrlsFollowTheList()
    {
        string[] white = ["example.org/allowed"];
        string[] black = ["example.org"];

        Assert.False(WhiteBlackListsChecker.IsUrlBanned(white, black, "https://example.org/allowed/page"));
        Assert.True(WhiteBlackListsChecker.IsUrlBanned(white, black, "https://example.org/other"));
        Assert.True(WhiteBlackListsChecker.IsUrlBanned(null, black, "https://example.org/other"));
        Assert.False(WhiteBlackListsChecker.IsUrlBanned(null, black, "https://another.net/"));
        Assert.False(WhiteBlackListsChecker.IsUrlBanned(null, null, "https://another.net/"));
    }

    private sealed class FormRequest : CefSharp.IRequest
    {
        public string Url { get; set; }
        public string Method { get; set; } = "POST";
        public CefSharp.TransitionType TransitionType => CefSharp.TransitionType.FormSubmit;
        public CefSharp.IPostData PostData { get; set; }
        public void SetHeaderByName(string name, string value, bool overwrite) { }
    }

    [Fact]
    public void FormSubmissionToBlackListedUrl_IsBlocked()
    {
        var handler = new RequestHandler(RALDATIA.Agent.Shared.Enums.HttpMethod.Get, "https://example.org/", null, null,
            null, ["another.net"], null, false);

        Assert.True(handler.OnBeforeBrowse(null, null, null, new FormRequest { Url = "https://another.net/search" }, true, false));
    }

    [Fact]
    public void CookieStore_MarkedForDeletion_MovesToNextFreeFolder()
    {
        var contentId = Guid.NewGuid();
        var first = CefCacheHelper.GetCookiesStorePath(contentId);
        Assert.Equal(Path.Combine(_cookies, contentId.ToString()), first);

        Directory.CreateDirectory(first);
        File.WriteAllText(Path.Combine(first, "delete_its_later.txt"), "NOT VALID");
        var second = CefCacheHelper.GetCookiesStorePath(contentId);

        Assert.Equal(Path.Combine(_cookies, contentId + ".0"), second);
        var embedded = CefCacheHelper.GetEmbedCookiesStorePath(second, "https://example.org");
        Assert.StartsWith(second + ".!!midlex!!.", embedded);
        Assert.Equal(embedded, CefCacheHelper.GetEmbedCookiesStorePath(second, "https://example.org"));
    }

    [Fact]
    public void CleanUp_DeletesMarkedStatelessAndOrphanedStores_KeepsLiveOnes()
    {
        var live = Path.Combine(_cookies, Guid.NewGuid().ToString());
        var liveEmbedded = CefCacheHelper.GetEmbedCookiesStorePath(live, "https://a.org");
        var orphan = CefCacheHelper.GetEmbedCookiesStorePath(Path.Combine(_cookies, Guid.NewGuid().ToString()), "https://b.org");
        var marked = Path.Combine(_cookies, Guid.NewGuid().ToString());
        var stateless = Path.Combine(_cookies, Guid.NewGuid() + ".!!stateless!!.x");
        foreach (var dir in new[] { live, liveEmbedded, orphan, marked, stateless })
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Cookies"), "x");
        }
        File.WriteAllText(Path.Combine(marked, "delete_its_later.txt"), "NOT VALID");

        using var cts = new CancellationTokenSource();
        cts.Cancel();
        CefCacheHelper.CleanupThread(cts.Token).GetAwaiter().GetResult();

        Assert.True(Directory.Exists(live));
        Assert.True(Directory.Exists(liveEmbedded));
        Assert.False(Directory.Exists(orphan));
        Assert.False(Directory.Exists(marked));
        Assert.False(Directory.Exists(stateless));
    }
}
