/*
 * Checks the chart page over HTTP. The first GET must carry an Image1 tag whose GIF downloads at
 * 480 by 360, and a postback choosing the pie must point that tag at a new, different picture.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class ChartPageTests
{
    static string ImageTag(Site site)
    {
        return Regex.Match(site.Html, "<img id=\"Image1\"[^>]*>").Value;
    }

    static byte[] Chart(Site site)
    {
        string src = Site.Attribute(ImageTag(site), "src");
        // The dot before the name matches any character, so both OutImages/ and OutImages\ pass;
        // Download turns a backslash into a slash before fetching.
        Assert.Matches("OutImages.[0-9a-f-]+\\.gif$", src);
        string contentType;
        byte[] gif = site.Download(src, out contentType);
        Assert.Equal("image/gif", contentType);
        return gif;
    }

    [Fact]
    public void FirstLoadShowsTheColumnChart()
    {
        Site site = new Site();
        site.Get("TestOWCChart.aspx");
        using (Bitmap picture = new Bitmap(new MemoryStream(Chart(site))))
            Assert.Equal(new Size(480, 360), picture.Size);
    }

    [Fact]
    public void ChoosingPieDrawsANewChart()
    {
        Site site = new Site();
        site.Get("TestOWCChart.aspx");
        string column = ImageTag(site);
        byte[] columnGif = Chart(site);
        // Posts as if the second item of RadioButtonList1 had been clicked, with Pie as its value.
        site.PostBack("__EVENTTARGET", "RadioButtonList1$1", "RadioButtonList1", "Pie");
        Assert.NotEqual(column, ImageTag(site));
        Assert.NotEqual(columnGif, Chart(site));
    }
}
