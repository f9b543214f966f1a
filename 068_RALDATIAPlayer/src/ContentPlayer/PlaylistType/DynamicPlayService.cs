/*
 * Picks the next item of a dynamic playlist by handing the work to DynamicPlayCalculator. It keeps
 * a rolling history of played items and a running finish time that the calculator advances. Init
 * must come before GetNextItem, which maps the calculator's pick back to a playlist item or falls
 * back to a black screen.
 */
using RALDATIA.Agent.Shared.Models;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;
using GalraNo.ProjectManagement.Domain.Shared.Logic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RALDATIA.Player.ContentPlayer.PlaylistType
{
    public class DynamicPlayService
    {
        /// <summary>
        /// History passed to the calculator on each pick; Cleanup keeps only entries that finished
        /// within the last 100 minutes.
        /// </summary>
        private readonly List<PlayedItem> _playedItems = new List<PlayedItem>();
        /// <summary>
        /// Stays DateTime.MinValue until the first GetNextItem call, which seeds it with the
        /// current time.
        /// </summary>
        private DateTime _prevItemFinish;
        private Playlist _playlist;
        private readonly DynamicPlayCalculator _dynamicPlayCalculator;

        public DynamicPlayService(DynamicPlayCalculator dynamicPlayCalculator)
        {
            _dynamicPlayCalculator = dynamicPlayCalculator;
        }

        public void Init(Playlist playlist)
        {
            _playlist = playlist;

            if (_playlist != null)
                _dynamicPlayCalculator.Init(playlist, playlist.Items.Cast<IPlaylistItem>().ToArray());
        }

        public PlaylistItem GetNextItem()
        {
            if (_prevItemFinish == DateTime.MinValue)
            {
                _prevItemFinish = DateTime.Now;
            }

            var validTill = DateTime.Now.AddHours(1);
            // The finish time goes in by ref so the calculator can move it forward, the factory
            // lets it build PlayedItem records, and the lookahead window ends one hour from now.
            var nextItem = _dynamicPlayCalculator.GetNextItem(ref _prevItemFinish, validTill, _playedItems.Cast<IPlaylistItemPlayed>().ToArray(), () => new PlayedItem());
            
            // Pruning runs after the calculator call, so the calculator still saw the older
            // entries before they were dropped.
            Cleanup();

            if (nextItem != null)
            {
                // The cast holds because the factory only builds PlayedItem; First throws if no
                // playlist item has the chosen Id.
                _playedItems.Add((PlayedItem)nextItem);
                return _playlist.Items.First(x => x.Id == nextItem.Id);
            }
            else
            {
                return PlaylistItem.BlackScreen(1000);
            }
        }

        private void Cleanup()
        {
            var validDate = DateTime.Now.AddMinutes(-100);
            _playedItems.RemoveAll(x => x.Finish < validDate);
        }
    }
}
