/*
 * Keeps a list of POST and PUT requests that failed, saves it as JSON, and resends them in the
 * background. AddRequest adds to the list, trims it to the configured maximum and rewrites the
 * file. ReadStoredData reloads the file into the list. Start launches a loop that drains the list
 * every 60 seconds, oldest first, and Shutdown cancels the token that this loop and its delays
 * share. All list access goes through _writeLock, and AddRequest, ClearRequests and RemoveRequest
 * rewrite the file while still holding it.
 */
using RALDATIA.Common;
using Flurl.Http;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Models;
using RALDATIA.Common.Extensions;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.GalraNoClient.Services
{
    public class FailedRequestsService: RALDATIA.Agent.Shared.Interfaces.IFailedRequestsService
    {
        /// <summary>
        /// AppSettings key for the maximum number of failed requests stored in the queue.
        /// When the queue is full the oldest "unimportant" request is dropped.
        /// </summary>
        public const string MaxRequestsCountKey = "FailedRequests.MaxRequestsCount";

        /// <summary>
        /// Resolved to a full path by FileHelper.BuildFullPath in GetDataFilePath; the writer also
        /// uses this name with a ".tmp" suffix and the reader with a ".bak" suffix.
        /// </summary>
        private const string StoredDataFileName = "FailedRequests.json";
        /// <summary>
        /// Backoff in seconds after an unreachable-platform error. It doubles each time and is
        /// capped by MaxWaitOnError: 5, 10, 20, 40, 80, 160, then 300 for every later failure.
        /// </summary>
        private const int StartWaitOnError = 5;
        private const int MaxWaitOnError = 300;

        private readonly GalraNoClient _galraNoClient;
        private readonly int _maxRequestsCount;
        /// <summary>
        /// Kept in insertion order: index 0 is the oldest entry and the next one the send loop
        /// tries.
        /// </summary>
        private readonly List<FailedRequest> _failedRequests = new List<FailedRequest>();

        //Immutable lock object, that's why readonly. 
        private readonly SemaphoreSlim _writeLock = AsyncLock.CreateLockObject();

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Current backoff in seconds. Only SendFailedRequests reads and changes it, and it goes
        /// back to StartWaitOnError after any successful send.
        /// </summary>
        private int _waitOnError = StartWaitOnError;

        public FailedRequestsService(ICommunicationDataProvider communicationDataProvider, RALDATIA.Common.IAppSettingsProvider appSettingsProvider)
        {
            // Built with an empty base string and null for the third argument; each stored Url is
            // passed unchanged to Request when resending.
            _galraNoClient = new GalraNoClient(string.Empty, communicationDataProvider, null);
            // Falls back to 1000 entries when the setting is absent.
            _maxRequestsCount = appSettingsProvider.GetValueOrDefault(MaxRequestsCountKey, 1000);
        }

        public Guid AddRequest(bool post, string url, object data, bool imp)
        {
            return AsyncLock.Lock(_writeLock, () =>
            {
                var failedRequest = new FailedRequest()
                {
                    Id = Guid.NewGuid(),
                    Post = post,
                    Data = data,
                    Url = url,
                    Imp = imp
                };

                // The new entry is added before trimming, so it can itself be dropped if it is
                // unimportant and the only unimportant one.
                _failedRequests.Add(failedRequest);

                //Enforce the maximum queue size. Drop the oldest unimportant request first,
                //if there is none then drop the oldest one at all (last resort).
                while (_failedRequests.Count > _maxRequestsCount && _failedRequests.Count > 0)
                {
                    // Example with a maximum of 3 and the list [A imp, B, C imp]: adding D gives 4
                    // entries, FindIndex finds B at index 1 and removes it. If every entry is
                    // important, index 0 (the oldest) goes instead.
                    var removeIndex = _failedRequests.FindIndex(x => !x.Imp);
                    if (removeIndex < 0)
                    {
                        removeIndex = 0;
                    }

                    var removed = _failedRequests[removeIndex];
                    _failedRequests.RemoveAt(removeIndex);
                    _logger.Warn($"Failed requests queue is full ({_maxRequestsCount}), dropped {(removed.Post ? "POST" : "PUT")} {removed.Url}. Id: {removed.Id}, important: {removed.Imp}");
                }

                // Written while the lock is still held, so the file always matches the list as it
                // was after this change.
                WriteStoredData();

                return failedRequest.Id;
            });
        }

        public void ClearRequests()
        {
            AsyncLock.Lock(_writeLock, () =>
            {
                var removedCount = _failedRequests.Count;
                _failedRequests.Clear();
                WriteStoredData();

                if (removedCount > 0)
                {
                    _logger.Info($"Cleared {removedCount} failed request(s)");
                }
            });
        }

        public void Start()
        {
            // Fire-and-forget: the loop runs on the thread pool until Shutdown cancels the token.
            Task.Run(() => SendThread(_cancellationTokenSource.Token));
        }

        public void Shutdown()
        {
            // Cancelling wakes the 60-second delay in SendThread and the delays inside
            // SendFailedRequests, so the loop ends without waiting out a full pause.
            _cancellationTokenSource.Cancel();
        }

        private async Task SendThread(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                // Each pass drains the list until it is empty or an unexpected error occurs, then
                // waits 60 seconds.
                await SendFailedRequests();

                try
                {
                    await Task.Delay(60000, cancellationToken);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }

        private async Task SendFailedRequests()
        {
            // Peeked, not removed: the entry stays in the list and in the file until a send
            // succeeds or the platform rejects it, so a crash during a send does not lose it.
            var item = PeekFirstRequest();

            while(item != null)
            {
                try
                {
                    var request = _galraNoClient.Request(item.Url).AllowHttpStatus(204);

                    if (item.Post)
                    {
                        await request.PostJsonAsync(item.Data);
                    }
                    else
                    {
                        await request.PutJsonAsync(item.Data);
                    }

                    // Removal is by reference. If ClearRequests or the size limit has already
                    // dropped the entry, nothing more happens.
                    RemoveRequest(item);
                    _waitOnError = StartWaitOnError;
                }
                catch (FlurlHttpException ex) when (ex.StatusCode >= 400 && ex.StatusCode < 500)
                {
                    //The platform actively rejected the request (for example the device was not found),
                    //resending it would never succeed, so drop it immediately.
                    _logger.Warn($"Platform rejected resent request {item.Id} ({item.Url}) with status {ex.StatusCode}, dropping it");
                    RemoveRequest(item);
                }
                catch (FlurlHttpException)
                {
                    //The platform is not reachable, we will retry resending later.
                    await (_waitOnError * 1000).DelayWithTry(_cancellationTokenSource.Token);
                    // The same entry stays at index 0, so after this wait it is tried again.
                    // Example: starting at 5 it becomes 10 after the first failure, and after six
                    // failures 320 is capped to 300.
                    _waitOnError *= 2;

                    if (_waitOnError > MaxWaitOnError)
                    {
                        _waitOnError = MaxWaitOnError;
                    }
                }
                catch (Exception ex)
                {
                    // Any non-HTTP error ends this pass but keeps the entry, so it is retried on
                    // the next 60-second cycle.
                    _logger.Trace(ex, $"Failed to resend data: " + ex.Message);
                    break;
                }

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }

                // A one-second pause between consecutive sends. The next entry is read fresh, so
                // requests added meanwhile are picked up.
                await 1000.DelayWithTry(_cancellationTokenSource.Token);
                item = PeekFirstRequest();
            }
        }

        private FailedRequest PeekFirstRequest()
        {
            // Only the read happens under the lock. The returned object is the same instance that
            // stays in the list.
            return AsyncLock.Lock(_writeLock, () => _failedRequests.Count > 0 ? _failedRequests[0] : null);
        }

        private void RemoveRequest(FailedRequest request)
        {
            AsyncLock.Lock(_writeLock, () =>
            {
                // False when the entry is no longer present, and then the file is left untouched.
                if(!_failedRequests.Remove(request))
                {
                    return;
                }

                WriteStoredData();
            });
        }

        /// <summary>
        /// Restored entries are appended after anything already in the list, and the file is not
        /// rewritten here.
        /// </summary>
        public void ReadStoredData()
        {
            var filePath = GetDataFilePath();

            if (!File.Exists(filePath))
            {
                return;
            }

            try
            {
                var storedRequests = System.Text.Json.JsonSerializer.Deserialize<FailedRequest[]>(File.ReadAllText(filePath));

                // A JSON null or an empty array leaves the list unchanged and logs nothing.
                if (storedRequests == null || storedRequests.Length == 0)
                {
                    return;
                }

                AsyncLock.Lock(_writeLock, () => _failedRequests.AddRange(storedRequests));

                _logger.Info($"Restored {storedRequests.Length} failed request(s) from {filePath}");
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to read stored data: " + ex.Message);

                //Move the corrupted file away, so that we can continue from a clean state next time
                File.Move(filePath, filePath + ".bak", true);
            }
        }

        private void WriteStoredData()
        {
            var filePath = GetDataFilePath();
            var tempFilePath = filePath + ".tmp";

            //Write the data into a temporary file first, then replace the original one atomically,
            //so that a crash during writing does not damage the stored queue.
            File.WriteAllText(tempFilePath, System.Text.Json.JsonSerializer.Serialize(_failedRequests, SerializerOptions));
            File.Move(tempFilePath, filePath, true);
        }

        public static string GetDataFilePath()
        {
            return FileHelper.BuildFullPath(StoredDataFileName);
        }

        /// <summary>
        /// Indented output keeps the stored queue readable when the file is opened by hand.
        /// </summary>
        private static readonly System.Text.Json.JsonSerializerOptions SerializerOptions = new System.Text.Json.JsonSerializerOptions()
        {
            WriteIndented = true
        };
    }
}
