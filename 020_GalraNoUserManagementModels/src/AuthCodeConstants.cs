/*
 * Upper bounds for auth code lifetimes: a fixed minute count, and two date limits derived from a
 * request time.
 */
using System;

namespace GalraNo.UserManagement.Models;

public static class AuthCodeConstants
{
    /// <summary>
    /// 525600 is 365 × 24 × 60.
    /// </summary>
    public const int MaxLifetimeMinutes = 525600;

    public static DateTime MaxExpireAt(DateTime requestedAt)
    {
        return requestedAt.AddYears(1);
    }

    public static DateTime MaxRequestedExpireAt(DateTime requestedAt)
    {
        // Falls one day before the MaxExpireAt limit for the same requestedAt.
        return MaxExpireAt(requestedAt).AddDays(-1);
    }
}
