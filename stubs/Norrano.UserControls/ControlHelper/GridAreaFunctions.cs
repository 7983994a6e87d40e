// Stand-in for the maker's grid helpers (Norrano.UserControls.ControlHelper): star rows and columns with split-line tracks between them, split-line images and the title/value cell grid.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norrano.UserControls.ControlHelper
{
    public static class GridAreaFunctions
    {
        private static DrawingImage s_splitlineImage;

        /// <summary>count equal star columns, replacing the grid's columns; with split lines an Auto column stands between each two (2 gives columns 0 to 2).</summary>
        public static void DefineColumns(int count, bool withSplitlines, ref Grid grid)
        {
            Define(grid, Enumerable.Repeat(1d, count).ToList(), withSplitlines, true);
        }

        /// <summary>One star column per weight, replacing the grid's columns; with split lines an Auto column stands between each two.</summary>
        public static void DefineColumns(List<double> weights, bool withSplitlines, ref Grid grid)
        {
            Define(grid, weights, withSplitlines, true);
        }

        public static void DefineRows(int count, bool withSplitlines, ref Grid grid)
        {
            Define(grid, Enumerable.Repeat(1d, count).ToList(), withSplitlines, false);
        }

        public static void DefineRows(List<double> weights, bool withSplitlines, ref Grid grid)
        {
            Define(grid, weights, withSplitlines, false);
        }

        /// <summary>A one-pixel grey line that stretches along the track it is put in: vertical (for a column) or horizontal (for a row).</summary>
        public static void CreateSplitline(bool vertical, out Image splitline)
        {
            if (s_splitlineImage == null)
            {
                s_splitlineImage = new DrawingImage(new GeometryDrawing(Brushes.Gray, null, new RectangleGeometry(new Rect(0, 0, 1, 1))));
                s_splitlineImage.Freeze();
            }
            splitline = new Image { Source = s_splitlineImage, Stretch = Stretch.Fill, Margin = new Thickness(4) };
            if (vertical)
            {
                splitline.Width = 1;
            }
            else
            {
                splitline.Height = 1;
            }
        }

        /// <summary>Makes the grid (if null) a cell of title/value pairs: an Auto title column and a star value column, rows left to the caller.</summary>
        public static void DefineCellGrid(ref Grid grid)
        {
            if (grid == null)
            {
                grid = new Grid();
            }
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        }

        private static void Define(Grid grid, List<double> weights, bool withSplitlines, bool columns)
        {
            if (columns)
            {
                grid.ColumnDefinitions.Clear();
            }
            else
            {
                grid.RowDefinitions.Clear();
            }
            for (int i = 0; i < weights.Count; i++)
            {
                if (withSplitlines && i > 0)
                {
                    AddTrack(grid, GridLength.Auto, columns);
                }
                AddTrack(grid, new GridLength(weights[i], GridUnitType.Star), columns);
            }
        }

        private static void AddTrack(Grid grid, GridLength length, bool column)
        {
            if (column)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = length });
            }
            else
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = length });
            }
        }
    }
}
