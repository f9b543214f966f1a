/*
 * Builds a playback schedule one slot at a time. After Init fixes the item order, each GetNextItem
 * call picks the first item that fits its time windows, the caller's maxFinish and its repeat
 * spacing. It fills a record from newItemFunc and moves the caller's start to that item's finish.
 * RepeatCount-zero items play in turn, and their progress is tracked across calls in
 * _indexPrevItem0.
 */
using System;
using System.Linq;
using GalraNo.Common.Extensions;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace GalraNo.ProjectManagement.Domain.Shared.Logic
{
    public class DynamicPlayCalculator
    {
        private IPlaylist _playlist;
        private IPlaylistItem[] _playlistItems;

        /// <summary>
        /// Position, counted among RepeatCount-zero items only, of the last such item played; -1
        /// means the sequence starts over.
        /// </summary>
        private int _indexPrevItem0;

        public void Init(IPlaylist playlist, IPlaylistItem[] playlistItems)
        {
            _playlist = playlist;
            _playlistItems = playlistItems.OrderBy(x => x.Order).ToArray();
            // Items with a repeat interval move ahead of sequential ones, and each group keeps its
            // Order sort, so they are tried first.
            _playlistItems = _playlistItems.Where(x => x.RepeatCount != 0).Concat(_playlistItems.Where(x => x.RepeatCount == 0)).ToArray();
            _indexPrevItem0 = -1;
        }

        public IPlaylistItemPlayed GetNextItem(ref DateTime start, DateTime maxFinish, IPlaylistItemPlayed[] playedItems,
            Func<IPlaylistItemPlayed> newItemFunc)
        {
            var indSaved = _indexPrevItem0;
            IPlaylistItemPlayed playlistItemPlayed = TryGetNextItem(ref start, maxFinish, playedItems, newItemFunc);
            // A failed first pass with a saved position resets the position to -1 without moving
            // start, so a second pass retries from the sequence's beginning. A null result always
            // comes with start moved one second on.
            if (playlistItemPlayed == null && indSaved != -1)
            {
                playlistItemPlayed = TryGetNextItem(ref start, maxFinish, playedItems, newItemFunc);
            }

            return playlistItemPlayed;
        }

        private IPlaylistItemPlayed TryGetNextItem(ref DateTime start, DateTime maxFinish, IPlaylistItemPlayed[] playedItems,
            Func<IPlaylistItemPlayed> newItemFunc)
        {
            var curr = -1;
            foreach (var item in _playlistItems)
            {
                // curr is the zero-based index within the sequential group and stays -1 while
                // repeat items are scanned.
                if (item.RepeatCount == 0)
                {
                    curr++;
                }

                // The item must lie inside its windows at both start and finish, come after the
                // last sequential item played, finish by maxFinish, and, for repeat items, not
                // have played within RepeatCount minutes.
                if (ItemValidByTimeFull(_playlist, item, start) &&
                    (item.RepeatCount != 0 || _indexPrevItem0 < curr) &&
                    GetFinishTime(_playlist, item, start) <= maxFinish &&
                    (item.RepeatCount == 0 || !ShownInRepeatPeriod(playedItems, item, start)))
                {
                    var playlistItemPlayed = newItemFunc.Invoke();
                    playlistItemPlayed.Id = item.Id;
                    playlistItemPlayed.ContentId = item.ContentId;
                    playlistItemPlayed.Start = start;
                    playlistItemPlayed.Finish = GetFinishTime(_playlist, item, start);
                    playlistItemPlayed.Duration = item.DisplayTime ?? _playlist.DisplayTime;
                    playlistItemPlayed.TransitionEffectDuration = item.TransitionEffectDuration ?? _playlist.TransitionEffectDuration;
                    playlistItemPlayed.Order = item.Order;
                    playlistItemPlayed.ContentType = item.ContentType;
                    // With only sequential items A and B, the first call plays A and stores 0, and
                    // the next plays B and stores 1, which resets to -1, so A comes next again.
                    _indexPrevItem0 = curr;
                    if (_indexPrevItem0 == _playlistItems.Length - 1)
                    {
                        _indexPrevItem0 = -1;
                    }

                    start = playlistItemPlayed.Finish;

                    return playlistItemPlayed;
                }
            }

            // At the sequence start with nothing fitting, time must advance: truncate to the whole
            // second and step one second ahead.
            if (_indexPrevItem0 == -1)
            {
                start = start.TruncateMilliseconds().AddSeconds(1);
            }
            else
            {
                _indexPrevItem0 = -1;
            }

            return null;
        }

        private bool ItemValidByTimeFull(IPlaylist playlist, IPlaylistItem item, DateTime start)
        {
            return ItemValidByTime(item, start) && ItemValidByTime(item, GetFinishTime(playlist, item, start));
        }

        private bool ItemValidByTime(IPlaylistItem item, DateTime dateTime)
        {
            // A From time later than the To time marks a window that wraps past midnight, for
            // example 22:00 to 06:00. In that case the date limits are still checked.
            if (item.ValidFromTime is not null && item.ValidToTime is not null && item.ValidFromTime > item.ValidToTime)
            {
                return ((item.ValidFromTime <= dateTime.TimeOfDay) || (item.ValidToTime >= dateTime.TimeOfDay))
                    && (item.ValidFromDate is null || item.ValidFromDate <= dateTime.Date)
                    && (item.ValidToDate is null || item.ValidToDate >= dateTime.Date);
            }

            // Outside the wrap case every bound is inclusive, so an 08:00 to 18:00 window accepts
            // 18:00, and unset bounds are ignored.
            if ((item.ValidFromTime is not null && item.ValidFromTime > dateTime.TimeOfDay)
                || (item.ValidToTime is not null && item.ValidToTime < dateTime.TimeOfDay)
                || (item.ValidFromDate is not null && item.ValidFromDate > dateTime.Date)
                || (item.ValidToDate is not null && item.ValidToDate < dateTime.Date))
            {
                return false;
            }

            return true;
        }

        private bool ShownInRepeatPeriod(IPlaylistItemPlayed[] items, IPlaylistItem item, DateTime start)
        {
            // With RepeatCount 10 and start 12:00, a play at 11:52 blocks the item because it is
            // after 11:50; a play at exactly 11:50 does not.
            return items.Any(i => i.Id == item.Id && i.Start > start.AddMinutes(-item.RepeatCount));
        }

        /// <summary>
        /// DisplayTime and the transition are in milliseconds, and a missing item display time or
        /// transition falls back to the playlist's.
        /// </summary>
        private DateTime GetFinishTime(IPlaylist playlist, IPlaylistItem playlistItem, DateTime startTime)
        {
            return startTime
                .AddMilliseconds(playlistItem.DisplayTime ?? playlist.DisplayTime)
                .AddMilliseconds(playlistItem.TransitionEffectDuration ?? playlist.TransitionEffectDuration);
        }
    }
}
