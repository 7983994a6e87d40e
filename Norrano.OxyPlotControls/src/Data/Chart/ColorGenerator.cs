/*
 * Picks a series colour from how many series there are and which one is being drawn. Get chooses a
 * palette of five, six, seven or eight entries by the total and passes the index to that palette.
 * Each palette starts at blue for index 0, moves through green, yellow and orange, and ends at
 * red, which is also what any index outside the palette gets.
 */
using System.Windows.Media;

namespace Norrano.OxyPlotControls.Data.Chart
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/system.windows.media.colors.aspx
    /// </summary>
    public static class ColorGenerator
    {
        #region Methods
        /// <summary>
        /// A total of 0 returns Colors.Blue, which differs from the blue at index 0 of every
        /// palette. Any total other than 5, 6 or 7, including 1 to 4, negatives and values above 8,
        /// uses the eight-entry palette.
        /// </summary>
        public static Color Get(int totalDataPoint, int indexDataPoint)
        {
            Color colorResult = Colors.Blue;

            if (totalDataPoint == 0) return colorResult;

            switch(totalDataPoint)
            {
                case 5:
                    {
                        colorResult = RetrieveColor4TotalDataPoint5(indexDataPoint);
                    }
                    break;
                case 6:
                    {
                        colorResult = RetrieveColor4TotalDataPoint6(indexDataPoint);
                    }
                    break;
                case 7:
                    {
                        colorResult = RetrieveColor4TotalDataPoint7(indexDataPoint);
                    }
                    break;
                case 8:
                default:
                    {
                        colorResult = RetrieveColor4TotalDataPoint8(indexDataPoint);
                    }
                    break;
            }

            return colorResult;
        }

        /// <summary>
        /// Has three colours only: 0 is blue, 1 is green, and 2 or any other index, negatives
        /// included, is red; so indexes 3 and 4 of a five-series chart are also red.
        /// </summary>
        private static Color RetrieveColor4TotalDataPoint5(int offsetIndex)
        {
            Color colorResult = Color.FromArgb(255, 0, 110, 255);

            switch (offsetIndex)
            {
                case 1: // Green (max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 200, 0);
                    break;
                case 0: // Blue (max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 110, 255);
                    break;
                case 2: // Red (max = 255 = FF)
                default:
                    colorResult = Color.FromArgb(255, 255, 0, 0);
                    break;
            }

            return colorResult;
        }

        /// <summary>
        /// Index 3 and every index not listed give red, so indexes 4 and 5 of a six-series chart
        /// repeat it.
        /// </summary>
        private static Color RetrieveColor4TotalDataPoint6(int offsetIndex)
        {
            Color colorResult = Color.FromArgb(255, 0, 110, 255);

            switch (offsetIndex)
            {
                case 1: // Green (max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 200, 0);
                    break;
                case 2: // Yellow (Max = 255 = FF)
                    colorResult = Color.FromArgb(255, 255, 238, 0);
                    break;
                case 0: // Blue (Max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 110, 255);
                    break;
                case 3: // Red (max = 255 = FF)
                default:
                    colorResult = Color.FromArgb(255, 255, 0, 0);
                    break;
            }

            return colorResult;
        }

        /// <summary>
        /// Index 4 is red through the default, and indexes 5 and 6 of a seven-series chart repeat
        /// it.
        /// </summary>
        private static Color RetrieveColor4TotalDataPoint7(int offsetIndex)
        {
            Color colorResult = Color.FromArgb(255, 0, 110, 255);

            switch (offsetIndex)
            {
                case 1: // Green (max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 200, 0);
                    break;
                case 2: // Yellow (Max = 255 = FF)
                    colorResult = Color.FromArgb(255, 255, 238, 0);
                    break;
                case 3: // Orange (Max = 255 = FF)
                    colorResult = Color.FromArgb(255, 255, 99, 0);
                    break;
                case 0: // Blue (max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 110, 255);
                    break;
                case 4:
                default:
                    colorResult = Color.FromArgb(255, 255, 0, 0);
                    break;
            }

            return colorResult;
        }

        /// <summary>
        /// Index 4 is the dark orange; index 5 and any other unlisted index are red. The order of
        /// cases inside the switch has no effect on which one matches. Example: Get(8, 4) gives
        /// 226,72,0 and Get(8, 6) gives red.
        /// </summary>
        private static Color RetrieveColor4TotalDataPoint8(int offsetIndex)
        {
            Color colorResult = Color.FromArgb(255, 0, 110, 255);

            switch (offsetIndex)
            {
                case 1: // Green (max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 200, 0);
                    break;
                case 2: // Yellow (Max = 255 = FF)
                    colorResult = Color.FromArgb(255, 255, 238, 0);
                    break;
                case 3: // Orange (Max = 255 = FF)
                    colorResult = Color.FromArgb(255, 255, 99, 0);
                    break;
                case 0: // Blue (Max = 255 = FF)
                    colorResult = Color.FromArgb(255, 0, 110, 255);
                    break;
                case 5: // Red (max = 255 = FF)
                default:
                    colorResult = Color.FromArgb(255, 255, 0, 0);
                    break;
                case 4: // Dark orange
                    colorResult = Color.FromArgb(255, 226, 72, 0);
                    break;
            }

            return colorResult;
        }
        #endregion
    }
}
