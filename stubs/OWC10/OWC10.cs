// Stand-in for Office Web Components 10 (OWC10), the Windows COM chart component that
// 003_OWCChart draws with and that no package registry serves. It holds only the members that
// OWCChartFactory calls, keeps what they set, and ExportPicture draws that chart into a GIF with
// System.Drawing: the title, the legend, the axis titles, and one bar per value of each series
// (column) or one slice per value in proportion to its share (pie), with their data labels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace OWC10
{
    public enum ChartDimensionsEnum { chDimSeriesNames, chDimCategories, chDimValues }

    // A new chart starts as a column chart.
    public enum ChartChartTypeEnum { chChartTypeColumnClustered, chChartTypePie3D }

    public enum ChartSpecialDataSourcesEnum { chDataLiteral = -1 }

    // Labels are drawn above their bar or at the rim of their slice unless centred.
    public enum ChartDataLabelPositionEnum { chLabelPositionAutomatic, chLabelPositionCenter }

    public class ChFont
    {
        public string Name = "Arial";
        public bool Bold;
        public int Size = 10;

        internal Font ToFont()
        {
            return new Font(Name, Size, Bold ? FontStyle.Bold : FontStyle.Regular);
        }
    }

    public class ChTitle
    {
        public string Caption;
        public ChFont Font = new ChFont();
    }

    public class ChLegend
    {
        public ChFont Font = new ChFont();
    }

    public class ChAxis
    {
        public bool HasTitle;
        public ChTitle Title = new ChTitle();
    }

    public class ChDataLabels
    {
        public bool HasValue;
        public bool HasPercentage;
        public ChFont Font = new ChFont();
        public ChartDataLabelPositionEnum Position;
    }

    public class ChDataLabelsCollection : List<ChDataLabels>
    {
        public ChDataLabels Add()
        {
            ChDataLabels labels = new ChDataLabels();
            Add(labels);
            return labels;
        }
    }

    public class ChSeries
    {
        public ChDataLabelsCollection DataLabelsCollection = new ChDataLabelsCollection();
        internal string Name = "";
        internal string[] Categories = new string[0];
        internal string[] Values = new string[0];

        // Literal data comes as one string, its items separated by tabs.
        public void SetData(ChartDimensionsEnum dimension, int dataSourceIndex, object data)
        {
            // This stub ignores dataSourceIndex and always takes data as literal text, while OWC
            // reads from a bound data source unless the index is chDataLiteral.
            string text = Convert.ToString(data);
            switch (dimension)
            {
                case ChartDimensionsEnum.chDimSeriesNames: Name = text; break;
                case ChartDimensionsEnum.chDimCategories: Categories = text.Split('\t'); break;
                case ChartDimensionsEnum.chDimValues: Values = text.Split('\t'); break;
            }
        }

        // An empty or non-numeric value is drawn as no bar and no slice.
        internal double Value(int index)
        {
            double value;
            return double.TryParse(Values[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }

    // Add(index) puts a new item at that place and returns it.
    public class ChCollection<T> : List<T> where T : new()
    {
        public T Add(int index)
        {
            T item = new T();
            Insert(Math.Min(index, Count), item);
            return item;
        }
    }

    public class ChChart
    {
        public bool HasLegend;
        public ChLegend Legend = new ChLegend();
        public bool HasTitle;
        public ChTitle Title = new ChTitle();
        // 0 is the category axis, 1 the value axis.
        public ChAxis[] Axes = { new ChAxis(), new ChAxis() };
        public ChCollection<ChSeries> SeriesCollection = new ChCollection<ChSeries>();
        public ChartChartTypeEnum Type;
    }

    public class ChartSpaceClass
    {
        static readonly Color[] Palette = { Color.SteelBlue, Color.IndianRed, Color.OliveDrab, Color.Goldenrod, Color.MediumPurple, Color.Teal, Color.Chocolate, Color.SlateGray };

        public ChCollection<ChChart> Charts = new ChCollection<ChChart>();

        // Writes the picture through a FileStream: a path given to Bitmap.Save(string) goes
        // straight to libgdiplus and is not mapped by Mono's own file layer.
        public void ExportPicture(string fileName, string filterName, int width, int height)
        {
            // This stub ignores filterName and always writes a GIF, while OWC writes the format
            // the filter names, such as PNG or JPG.
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    foreach (ChChart chart in Charts)
                        Draw(g, chart, new Rectangle(0, 0, width, height));
                }
                using (FileStream stream = File.Create(fileName))
                    bitmap.Save(stream, ImageFormat.Gif);
            }
        }

        static void Draw(Graphics g, ChChart chart, Rectangle area)
        {
            bool pie = chart.Type == ChartChartTypeEnum.chChartTypePie3D;
            Rectangle plot = Rectangle.Inflate(area, -10, -10);
            if (chart.HasTitle)
            {
                int height = DrawText(g, chart.Title.Caption, chart.Title.Font, plot.Left, plot.Top, plot.Width, StringAlignment.Center);
                plot = new Rectangle(plot.Left, plot.Top + height + 5, plot.Width, plot.Height - height - 5);
            }
            if (chart.HasLegend)
            {
                List<string> names = new List<string>();
                if (pie && chart.SeriesCollection.Count > 0)
                    names.AddRange(chart.SeriesCollection[0].Categories);
                else
                    foreach (ChSeries series in chart.SeriesCollection)
                        names.Add(series.Name);
                int legendWidth = plot.Width / 5, y = plot.Top;
                for (int i = 0; i < names.Count && y < plot.Bottom; i++)
                {
                    using (Brush brush = new SolidBrush(Palette[i % Palette.Length]))
                        g.FillRectangle(brush, plot.Right - legendWidth, y + 2, 8, 8);
                    y += DrawText(g, names[i], chart.Legend.Font, plot.Right - legendWidth + 12, y, legendWidth - 12, StringAlignment.Near);
                }
                plot.Width -= legendWidth + 5;
            }
            if (pie)
            {
                if (chart.SeriesCollection.Count > 0)
                    DrawPie(g, chart.SeriesCollection[0], plot);
                return;
            }
            if (chart.Axes[0].HasTitle)
            {
                ChTitle title = chart.Axes[0].Title;
                int height;
                using (Font font = title.Font.ToFont())
                    height = (int)Math.Ceiling(g.MeasureString(title.Caption ?? "", font, plot.Width).Height);
                DrawText(g, title.Caption, title.Font, plot.Left, plot.Bottom - height, plot.Width, StringAlignment.Center);
                plot.Height -= height + 5;
            }
            if (chart.Axes[1].HasTitle)
            {
                int height = DrawText(g, chart.Axes[1].Title.Caption, chart.Axes[1].Title.Font, plot.Left, plot.Top, plot.Width, StringAlignment.Near);
                plot = new Rectangle(plot.Left, plot.Top + height + 5, plot.Width, plot.Height - height - 5);
            }
            DrawColumns(g, chart.SeriesCollection, plot);
        }

        static void DrawColumns(Graphics g, ChCollection<ChSeries> seriesCollection, Rectangle plot)
        {
            g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            int categories = 0;
            double max = 0;
            foreach (ChSeries series in seriesCollection)
            {
                categories = Math.Max(categories, series.Values.Length);
                for (int i = 0; i < series.Values.Length; i++)
                    max = Math.Max(max, series.Value(i));
            }
            if (categories == 0 || max <= 0)
                return;
            float group = (float)plot.Width / categories, bar = group / (seriesCollection.Count + 1);
            for (int s = 0; s < seriesCollection.Count; s++)
            {
                ChSeries series = seriesCollection[s];
                double total = Total(series);
                for (int i = 0; i < series.Values.Length; i++)
                {
                    float height = (float)(Math.Max(series.Value(i), 0) / max * (plot.Height - 15));
                    RectangleF rect = new RectangleF(plot.Left + i * group + (s + 0.5f) * bar, plot.Bottom - height, Math.Max(bar, 1), height);
                    using (Brush brush = new SolidBrush(Palette[s % Palette.Length]))
                        g.FillRectangle(brush, rect);
                    DrawLabels(g, series, i, total, new PointF(rect.Left + rect.Width / 2, rect.Top - 12), new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2));
                }
            }
        }

        static void DrawPie(Graphics g, ChSeries series, Rectangle plot)
        {
            double total = Total(series);
            if (total <= 0)
                return;
            const int depth = 10;
            int size = Math.Min(plot.Width, plot.Height - depth);
            Rectangle circle = new Rectangle(plot.Left + (plot.Width - size) / 2, plot.Top, size, size);
            for (int d = depth; d >= 0; d--)
            {
                float start = -90;
                for (int i = 0; i < series.Values.Length; i++)
                {
                    float sweep = (float)(Math.Max(series.Value(i), 0) / total * 360);
                    Color color = Palette[i % Palette.Length];
                    using (Brush brush = new SolidBrush(d > 0 ? Color.FromArgb(color.R * 2 / 3, color.G * 2 / 3, color.B * 2 / 3) : color))
                        g.FillPie(brush, circle.Left, circle.Top + d, circle.Width, circle.Height, start, sweep);
                    if (d == 0 && sweep > 0)
                    {
                        double middle = (start + sweep / 2) * Math.PI / 180;
                        PointF centre = new PointF(circle.Left + size / 2f, circle.Top + size / 2f);
                        Func<float, PointF> at = r => new PointF(centre.X + (float)Math.Cos(middle) * r, centre.Y + (float)Math.Sin(middle) * r);
                        DrawLabels(g, series, i, total, at(size * 0.45f), at(size * 0.3f));
                    }
                    start += sweep;
                }
            }
        }

        static double Total(ChSeries series)
        {
            double total = 0;
            for (int i = 0; i < series.Values.Length; i++)
                total += Math.Max(series.Value(i), 0);
            return total;
        }

        // Writes the value, the percentage of the series total, or both, at the label's place.
        static void DrawLabels(Graphics g, ChSeries series, int index, double total, PointF outside, PointF centre)
        {
            foreach (ChDataLabels labels in series.DataLabelsCollection)
            {
                List<string> parts = new List<string>();
                if (labels.HasValue)
                    parts.Add(series.Values[index]);
                if (labels.HasPercentage && total > 0)
                    parts.Add((series.Value(index) / total).ToString("0%", CultureInfo.InvariantCulture));
                if (parts.Count == 0)
                    continue;
                PointF at = labels.Position == ChartDataLabelPositionEnum.chLabelPositionCenter ? centre : outside;
                using (Font font = labels.Font.ToFont())
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(string.Join(" ", parts.ToArray()), font, Brushes.Black, at, format);
            }
        }

        // Returns the height the text takes.
        static int DrawText(Graphics g, string text, ChFont chFont, int x, int y, int width, StringAlignment alignment)
        {
            using (Font font = chFont.ToFont())
            using (StringFormat format = new StringFormat { Alignment = alignment })
            {
                SizeF size = g.MeasureString(text ?? "", font, width, format);
                g.DrawString(text ?? "", font, Brushes.Black, new RectangleF(x, y, width, size.Height), format);
                return (int)Math.Ceiling(size.Height);
            }
        }
    }
}
