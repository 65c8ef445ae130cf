/*
 * Drives OWCChartFactory directly: each test writes charts into a fresh temp folder and reads the
 * GIF back. The tests check its size, how much is drawn in given areas, the folder cleanup on
 * export, the uniqueness of image names, and how OWCSeriesClass turns a table into axis items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using OWCChart;
using Xunit;

// ExportPictuire joins its folder and file name with a backslash: run with MONO_IOMAP=all.
public class ChartTests
{
    static string NewFolder()
    {
        // A folder per call, named by a new GUID, keeps each test's file counts free of the other
        // tests.
        string folder = Path.Combine(Path.GetTempPath(), "owcchart-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    static OWCSeriesClass Series(string name, params object[] categoriesAndValues)
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Catalog", typeof(string));
        dt.Columns.Add("amount", typeof(int));
        // Arguments come as category, value pairs, so ("Jan", 5, "Feb", 9) gives two rows; an odd
        // count runs past the end of the array and throws.
        for (int i = 0; i < categoriesAndValues.Length; i += 2)
            dt.Rows.Add(categoriesAndValues[i], categoriesAndValues[i + 1]);
        OWCSeriesClass series = new OWCSeriesClass();
        series.SeriesName = name;
        series.SetDataSource(dt, "Catalog", "amount");
        return series;
    }

    // Pixels that differ from the background (the top-left corner) inside the rectangle.
    static int Ink(Bitmap picture, Rectangle area)
    {
        // Counts against the corner pixel, so the result only means something when nothing is
        // drawn at the corner; a 260 by 180 area means 46,800 GetPixel reads.
        Color background = picture.GetPixel(0, 0);
        int count = 0;
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (picture.GetPixel(x, y) != background)
                    count++;
        return count;
    }

    static Bitmap Export(OWCChartFontStyle fonts)
    {
        string folder = NewFolder();
        OWCChartFactory factory = new OWCChartFactory("Sales", folder, 400, 300, fonts);
        factory.CreateMultiColumns("Month", "Amount", new[] { Series("2023", "Jan", 5, "Feb", 9, "Mar", 7), Series("2024", "Jan", 8, "Feb", 3, "Mar", 10) });
        string name = factory.ExportPictuire();
        Assert.EndsWith(".gif", name);
        // The folder must hold the new picture and nothing else, under the name ExportPictuire
        // returned.
        Assert.Equal(new[] { Path.Combine(folder, name) }, Directory.GetFiles(folder));
        using (FileStream stream = File.OpenRead(Path.Combine(folder, name)))
            return new Bitmap(stream);
    }

    [Fact]
    public void MultiColumnChartIsWrittenAsGifOfTheGivenSize()
    {
        using (Bitmap picture = Export(new OWCChartFontStyle()))
        {
            Assert.Equal(new Size(400, 300), picture.Size);
            // The area lies where the bars are drawn, below the title; more than 2000 differing
            // pixels shows that bars were painted, not only the axes.
            Assert.True(Ink(picture, new Rectangle(40, 100, 260, 180)) > 2000);
        }
    }

    [Fact]
    public void TitleFontReachesTheChart()
    {
        OWCChartFontStyle large = new OWCChartFontStyle();
        large.TitleFont.FontSize = 30;
        using (Bitmap normal = Export(new OWCChartFontStyle()))
        using (Bitmap big = Export(large))
            Assert.True(Ink(big, new Rectangle(0, 0, 400, 50)) > 2 * Ink(normal, new Rectangle(0, 0, 400, 50)));
    }

    [Theory]
    [InlineData(10, 11)]
    [InlineData(11, 1)]
    public void ExportClearsTheFolderOnlyWhenItHoldsMoreThanTenFiles(int filesBefore, int filesAfter)
    {
        string folder = NewFolder();
        for (int i = 0; i < filesBefore; i++)
            File.WriteAllText(Path.Combine(folder, "old" + i + ".txt"), "");
        OWCChartFactory factory = new OWCChartFactory("Pie", folder, 200, 150, new OWCChartFontStyle());
        factory.CreateSinglePie(Series("share", "a", 1, "b", 3));
        string name = factory.ExportPictuire();
        Assert.Equal(filesAfter, Directory.GetFiles(folder).Length);
        Assert.True(File.Exists(Path.Combine(folder, name)));
    }

    [Fact]
    public void EachChartGetsAnImageNameOfItsOwn()
    {
        // More charts than a second has milliseconds.
        string folder = NewFolder();
        HashSet<string> names = new HashSet<string>();
        // The HashSet drops repeats, so a count of 1001 means no two exports got the same name.
        for (int i = 0; i < 1001; i++)
        {
            OWCChartFactory factory = new OWCChartFactory("Pie", folder, 200, 150, new OWCChartFontStyle());
            factory.CreateSinglePie(Series("share", "a", 1));
            names.Add(factory.ExportPictuire());
        }
        Assert.Equal(1001, names.Count);
    }

    [Fact]
    public void SetDataSourceNamesANullCategoryUnKnown()
    {
        // DBNull.Value as a category must come out as UnKnown, while the values become their text.
        OWCSeriesClass series = Series("s", "Jan", 4, DBNull.Value, 6);
        Assert.Equal(new[] { "Jan", "UnKnown" }, series.AxesItemsX);
        Assert.Equal(new[] { "4", "6" }, series.AxesItemsY);
    }
}
