/*
 * Rectangle helpers for placing content of one size inside a target area: ScaleAdjust fits it by
 * aspect ratio and centres it, ScaleCenter keeps its size and centres it, and ScaleStretch fills
 * the target.
 */
namespace GalraNo.ProjectManagement.Domain.Shared
{
    using System;
    using System.Drawing;

    public static class RectExtensions
    {
        public static Rectangle ScaleAdjust(this Rectangle rect, Rectangle into)
        {
            // portrait is true when rect is not taller than it is wide, so this branch fits width
            // first.
            bool portrait = !rect.IsPortrait();
            int signToDelta = 0;
            if (portrait)
            {
                double ar = rect.Width / (double)rect.Height;
                int pwidth = into.Width;
                double pheight = pwidth / ar;
                // The step direction is chosen once, shrinking when the height overflows and
                // growing otherwise, and the loop only shrinks while the height still overflows.
                signToDelta = (pheight >= into.Height) ? -1 : 1;
                while (signToDelta < 0 && pheight > into.Height)
                {
                    pwidth += signToDelta;
                    pheight = pwidth / ar;
                }

                // Example: 1600x900 into 1000x500 starts at height 562.5 and shrinks width to 888,
                // so height is 499.5; it is then placed at x 56, y 0 with size 888x499.
                int x = into.X + (into.Width - pwidth) / 2;
                var y = into.Y + (into.Height - pheight) / 2;
                Rectangle rectAdjusted = new Rectangle();
                rectAdjusted.Offset(x, (int)y);
                rectAdjusted.Size = new Size(pwidth, (int)pheight);

                return rectAdjusted;
            }

            // Tall content fits height first: width is height times aspect, and height shrinks one
            // pixel at a time while width overflows.
            double arP = rect.Width / (double)rect.Height;
            int pheightP = into.Height;
            double pwidthR = pheightP * arP;
            signToDelta = (pwidthR >= into.Width) ? -1 : 1;
            // The loop also needs pwidthR > into.Width, so a shape that already fits stays at the
            // full target height.
            while (Math.Sign(pwidthR - into.Width) != signToDelta && pwidthR > into.Width)
            {
                pheightP += signToDelta;
                pwidthR = pheightP * arP;
            }

            // Example: 900x1600 into 400x1000 shrinks height to 711 and width to about 399.9,
            // giving size 399x711 at y 144.
            Rectangle rectAdjustedP = new Rectangle();
            var x2 = into.X + (into.Width - pwidthR) / 2;
            int y2 = into.Y + (into.Height - pheightP) / 2;
            rectAdjustedP.Offset((int)x2, y2);
            rectAdjustedP.Size = new Size((int)pwidthR, pheightP);

            return rectAdjustedP;
        }

        public static Rectangle ScaleCenter(this Rectangle rect, Rectangle into)
        {
            // Size is kept and only the position moves; on an axis where rect is larger than into,
            // it stays at into's edge instead of going negative.
            rect.Location = into.Location;
            var x = (into.Width - rect.Width) / 2;
            if (x > 0)
            {
                rect.Offset(x, 0);
            }

            var y = (into.Height - rect.Height) / 2;
            if (y > 0)
            {
                rect.Offset(0, y);
            }

            return rect;
        }

        public static Rectangle ScaleStretch(this Rectangle rect, Rectangle into)
        {
            return into;
        }

        public static bool IsPortrait(this Rectangle rect)
        {
            return rect.Height > rect.Width;
        }
    }

}
