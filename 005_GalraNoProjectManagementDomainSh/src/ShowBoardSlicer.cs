/*
 * Maps a board and its items to pixel rectangles for a window. The board is the largest rectangle
 * of its aspect ratio that fits the window, centred in it, or the whole window when FitScreen is
 * set. Items are laid out from percentages of that board. Nothing is cached, so a size passed to
 * SetNewSize affects the next call.
 */
using System;
using System.Drawing;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace GalraNo.ProjectManagement.Domain.Shared
{
    public class ShowBoardSlicer
    {
        private readonly IShowBoard _sb;
        private Size _winSize;
        /// <summary>
        /// Pixels added to each item's height to cover rounding; GetHeightCalcError totals it for
        /// items below the top edge, so three such items give 4.5, truncated to 4.
        /// </summary>
        private const double _alignDelta = 1.5;

        public ShowBoardSlicer(IShowBoard sb, Size windowSize)
        {
            _sb = sb;
            _winSize = windowSize;
        }

        public void SetNewSize(Size size)
        {
            _winSize = size;
        }

        public Rectangle GetBoardRect()
        {
            Point origin = GetCurrentOrigin();
            Size bsize = GetCurrentBoardSize();
            return new Rectangle(origin, bsize);
        }

        public Rectangle GetAreaRect(IShowBoardItem item)
        {
            var rectBoard = GetBoardRect();
            // Positions are relative to the board's own top-left, since rectBoard's X and Y are
            // not added.
            var left = (item.Left / 100) * rectBoard.Width;
            var top = (item.Top / 100) * rectBoard.Height;
            if (top > 0)
            {
                top--; //because previous item has height delta
            }

            double width = 0, height = 0;
            if (item.Width.HasValue)
            {
                width = (item.Width.Value / 100) * rectBoard.Width;
            }
            else
            {
                // Without a percentage the pixel size is used, and without either the size is one
                // pixel.
                width = item.WidthPx ?? 1;
            }

            if (item.Height.HasValue)
            {
                height = (item.Height.Value / 100) * rectBoard.Height;
            }
            else
            {
                height = item.HeightPx ?? 1;
            }

            height += _alignDelta; //because of round error without shift

            // Example: on a 1000x562 board, Top 50 and Height 50 give top 281, lowered to 280, and
            // height 282.5, so the area is 283 pixels tall.
            return new Rectangle(
                new Point((int)Math.Floor(left), (int)Math.Floor(top)),
                new Size((int)Math.Ceiling(width), (int)Math.Ceiling(height)));
        }

        private Point GetCurrentOrigin()
        {
            if (_sb.FitScreen)
            {
                return new Point(0, 0);
            }

            Size bsize = GetCurrentBoardSize();
            var marginH = (_winSize.Height - bsize.Height) / 2d;
            var marginW = (_winSize.Width - bsize.Width) / 2d;

            return new Point((int)Math.Floor(marginW), (int)Math.Floor(marginH));
        }

        private Size GetCurrentBoardSize()
        {
            if (_sb.FitScreen)
            {
                return _winSize;
            }

            var or = _sb.Orientation;
            var ar = _sb.AspectRatio;
            if (or == Orientation.Landscape)
            {
                var width = (double)_winSize.Width;
                var height = width / ar.Aspect(or);
                // Width steps down one pixel until the height fits; a 1920x1200 window at 16:9
                // keeps width 1920, height rounds up to 1080, and the origin becomes (0, 60).
                while (height > _winSize.Height)
                {
                    width--;
                    height = width / ar.Aspect(or);
                }

                return new Size((int)Math.Ceiling(width), (int)Math.Ceiling(height));
            }

            // portrait
            var heightP = (double)_winSize.Height;
            var widthP = heightP * ar.Aspect(or);
            while (widthP > _winSize.Width)
            {
                heightP--;
                widthP = heightP * ar.Aspect(or);
            }

            return new Size((int)Math.Ceiling(widthP), (int)Math.Ceiling(heightP));
        }

        public static int GetHeightCalcError(IShowBoard sb)
        {
            double total = 0;
            foreach (var item in sb.ShowBoardItems)
            {
                if (item.Top > 0)
                {
                    total += _alignDelta;
                }
            }
            return (int)total;
        }
    }
}
