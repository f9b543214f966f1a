/*
 * Decides whether a URL is blocked using ordinal, case-sensitive substring matches. A white list,
 * when given, wins: the URL is allowed only if some entry occurs in it, and the black list is then
 * ignored. Only without a white list is the black list consulted, and the URL is blocked if any
 * entry occurs in it. With both lists null, nothing is blocked.
 */
using System;
using System.Linq;

namespace RALDATIA.Player.WebBrowser
{
    public static class WhiteBlackListsChecker
    {
        public static bool IsUrlBanned(string[] urlWhiteList, string[] urlBlackList, string url)
        {
            var whiteListMatch = false;
            var blackListMismatch = false;
            var whiteListMismatch = false;
            var blackListMatch = false;

            if (urlWhiteList != null)
            {
                // An empty whitelist array matches nothing and so blocks every URL, while an
                // empty-string entry matches every URL because IndexOf of an empty string returns
                // 0.
                if (urlWhiteList.FirstOrDefault(i => url.IndexOf(i, StringComparison.Ordinal) != -1) != null)
                {
                    whiteListMatch = true;
                }
                else
                {
                    whiteListMismatch = true;
                }
            }
            else if (urlBlackList != null)
            {
                if (urlBlackList.FirstOrDefault(i => url.IndexOf(i, StringComparison.Ordinal) != -1) != null)
                {
                    blackListMatch = true;
                }
                else
                {
                    blackListMismatch = true;
                }
            }

            // Example: whitelist { "/shop/" } and URL "a/shop/b" sets whiteListMatch, so the URL
            // is allowed; URL "a/news/b" sets whiteListMismatch and it is blocked.
            if (blackListMismatch || whiteListMatch)
            {
                return false;
            }

            if (blackListMatch || whiteListMismatch)
            {
                return true;
            }

            // Reached only when both lists are null.
            return false;
        }
    }
}
