/*
 * Turns a board's aspect ratio and orientation into a width-to-height factor: landscape gives
 * values above one, and portrait gives the inverse, 9/16 or 3/4. ShowBoardSlicer divides or
 * multiplies by this factor to size the board.
 */
namespace GalraNo.ProjectManagement.Domain.Shared
{
    public static class AspectExtensions
    {
        public static double Aspect(this AspectRatio ratio, Orientation or)
        {
            if (or == Orientation.Landscape)
            {
                switch (ratio)
                {
                    case AspectRatio.Ratio16X9:
                        return 1.7777777910232544; // should be 1, 7777777777777777778 which gives rounss error in calcs
                    case AspectRatio.Ratio4X3:
                        return 1.3333333730697632; // should be 1, 33333333333333333333333333 which gives rounss error in calcs
                    // Any other ratio value is treated as square.
                    default:
                        return 1;
                }
            }

            // portrait
            switch (ratio)
            {
                case AspectRatio.Ratio16X9:
                    return 0.5625;
                case AspectRatio.Ratio4X3:
                    return 0.75;
            }

            return 1;
        }

    }
}
