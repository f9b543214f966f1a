/*
 * Manages the Chromium cache folders kept under FilesHelper.CookiesPath: one per project, plus
 * folders derived from a main folder and a url. When a folder cannot be deleted, it gets a marker
 * file instead. The marker makes GetCookiesStorePath pick a fresh numbered folder and makes the
 * next cleanup retry the deletion. CleanupThread does one full cleanup, then trims each js code
 * cache every hour until it is cancelled.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Common.Extensions;

namespace RALDATIA.Player
{
    public static class CefCacheHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string DeleteLaterMark = "delete_its_later.txt";
        private const string Midlex = ".!!midlex!!.";
        private const string StateLessMark = ".!!stateless!!.";

        /// <summary>
        /// Falls back to "{id}.0", "{id}.1" and so on only when the plain folder carries the
        /// marker, and returns the first candidate without one; with "{id}" and "{id}.0" both
        /// marked, the result is "{id}.1". The returned folder may not exist yet.
        /// </summary>
        public static string GetCookiesStorePath(Guid projectId)
        {
            var path = Path.Combine(FilesHelper.CookiesPath, projectId.ToString());
            if (!Directory.Exists(path)) return path;

            var markFile = Path.Combine(path, DeleteLaterMark);
            if (!File.Exists(markFile)) return path;

            var i = 0;
            do
            {
                var tempPath = FilesHelper.CookiesPath;
                path = Path.Combine(tempPath, $"{projectId}.{i++}");
                markFile = Path.Combine(path, DeleteLaterMark);
            } while (File.Exists(markFile));

            return path;
        }

        /// <summary>
        /// Because the name starts with the full main folder path, CleanUnusedCache can recover
        /// that main folder by splitting on Midlex.
        /// </summary>
        public static string GetEmbedCookiesStorePath(string mainDir, string url)
        {
            return mainDir + Midlex + url.ToMd5();
        }

        private static void MarkCacheAsDeleted(string cachePath)
        {
            var file = Path.Combine(cachePath, DeleteLaterMark);
            File.AppendAllText(file, "NOT VALID");
        }

        /// <summary>
        /// Marked and stateless folders go first, so the third pass also drops embedded folders
        /// whose main folder was removed earlier in the same run.
        /// </summary>
        private static void CleanUnusedCache()
        {
            var options = new EnumerationOptions
            {
                IgnoreInaccessible = true,
                RecurseSubdirectories = true
            };

            var directories = Directory.EnumerateFiles(FilesHelper.CookiesPath, DeleteLaterMark, options)
                .Select(x => Path.GetDirectoryName(x)).ToArray();
            foreach (var directory in directories)
            {
                DeleteOrMarkToDelete(directory);
            }

            directories = Directory.GetDirectories(FilesHelper.CookiesPath, $"*{StateLessMark}*");
            foreach (var directory in directories)
            {
                DeleteOrMarkToDelete(directory);
            }

            directories = Directory.GetDirectories(FilesHelper.CookiesPath, $"*");
            foreach (var directory in directories)
            {
                // For an embedded folder, the first part is its main folder. Any other folder has
                // no Midlex, so the first part is the folder itself, which exists, and it is kept.
                var splitted = directory.Split(Midlex);
                if (Directory.Exists(splitted[0])) continue;

                DeleteOrMarkToDelete(directory);
            }

            DeleteEmptyDirectories(FilesHelper.CookiesPath);
        }

        /// <summary>
        /// Matches every top-level folder whose name contains the id anywhere, such as the plain
        /// folder and its numbered variants.
        /// </summary>
        public static void DeleteCacheByContentId(Guid contentId)
        {
            var directories = Directory.GetDirectories(FilesHelper.CookiesPath, $"*{contentId}*");
            foreach (var directory in directories)
            {
                DeleteOrMarkToDelete(directory);
            }
        }

        /// <summary>
        /// On failure, the marker is written into whatever remains, which keeps the folder out of
        /// GetCookiesStorePath and leaves it for the next cleanup.
        /// </summary>
        private static void DeleteOrMarkToDelete(string dir)
        {
            try
            {
                Directory.Delete(dir, true);
            }
            catch (Exception ex)
            {
                Logger.Trace(ex, $"Directory '{dir}' cannot be deleted, mark to delete later.");
                MarkCacheAsDeleted(dir);
            }
        }

        /// <summary>
        /// Children are handled before their parent is checked, so a chain of nested empty folders
        /// goes in one call. startLocation itself is never deleted, and exceptions are swallowed.
        /// </summary>
        private static void DeleteEmptyDirectories(string startLocation)
        {
            try
            {
                var dirs = Directory.GetDirectories(startLocation);
                foreach (var dir in dirs)
                {
                    DeleteEmptyDirectories(dir);

                    if (Directory.GetFiles(dir).Length == 0 && Directory.GetDirectories(dir).Length == 0)
                    {
                        Directory.Delete(dir, false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each pass logs its own exceptions, so a failing run does not stop the hourly loop.
        /// </summary>
        public static async Task CleanupThread(CancellationToken cancellationToken)
        {
            await Task.Yield();

            try
            {
                CleanUnusedCache();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            await TimeSpan.FromSeconds(30).DelayWithTry(cancellationToken);

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    CleanupCodeCacheJs();
                }
                catch (Exception exception)
                {
                    Logger.Error(exception);
                }

                await TimeSpan.FromHours(1).DelayWithTry(cancellationToken);
            }
        }

        private static void CleanupCodeCacheJs()
        {
            var options = new EnumerationOptions
            {
                IgnoreInaccessible = true,
                RecurseSubdirectories = true
            };

            var directories = Directory.GetDirectories(FilesHelper.CookiesPath, "Code Cache", options);
            foreach (var directory in directories)
            {
                var path = Path.Combine(directory, "js");
                var dirInfo = new DirectoryInfo(path);
                if (!dirInfo.Exists) continue;

                var files = dirInfo.GetFiles();
                var date = DateTime.UtcNow.AddDays(-10);
                var oldFilesService = files.Where(x => x.CreationTimeUtc < date).ToArray();
                if (oldFilesService.Any())
                {
                    Logger.Info($"Delete {oldFilesService.Length} old cache files.");
                    foreach (var file in oldFilesService)
                    {
                        file.Delete();
                    }

                    files = files.Except(oldFilesService).ToArray();
                }

                // Keeps the 10,000 newest remaining files. For example, 12,500 files with 1,000
                // older than ten days lose those 1,000 first, then 1,500 of the 11,500 left.
                var filesWithOffset = files.OrderByDescending(x => x.CreationTime).Skip(10*1000).ToArray();
                if (filesWithOffset.Any())
                {
                    Logger.Info($"Delete {filesWithOffset.Length} cache files.");
                    foreach (var file in filesWithOffset)
                    {
                        file.Delete();
                    }
                }
            }
        }
    }
}
