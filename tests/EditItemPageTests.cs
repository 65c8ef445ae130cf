/*
 * Drives TestEditItem.aspx through Site. The first GET must show both configured groups filled
 * from the first book. Clicking MyEditItem's update, add and delete links must change the session
 * table that DataGrid1 shows, and MyEditLabel must keep typed text across postbacks.
 */
using System.Text.RegularExpressions;
using Xunit;

public class EditItemPageTests
{
    // Clicks one of MyEditItem's link buttons by its text, as __doPostBack does.
    static void Click(Site site, string text, params string[] nameValues)
    {
        // The href holds the postback call with its quotes HTML-encoded as &#39;. Group 1 is the
        // control name passed as the event target; it stays empty when no link has that text,
        // which Assert.NotEmpty then reports.
        string target = Regex.Match(site.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">" + text + "<").Groups[1].Value;
        Assert.NotEmpty(target);
        // The event target comes first and the caller's pairs follow, and PostBack writes all of
        // them over the values read from the page.
        string[] fields = new string[nameValues.Length + 2];
        fields[0] = "__EVENTTARGET";
        fields[1] = target;
        nameValues.CopyTo(fields, 2);
        site.PostBack(fields);
    }

    static string Grid(Site site)
    {
        return Regex.Match(site.Html, "<table [^>]*id=\"DataGrid1\".*?</table>", RegexOptions.Singleline).Value;
    }

    static int GridRows(Site site)
    {
        // Only bare <tr> tags count, and one is taken off for the header, so two data rows give 3
        // matches and a result of 2.
        return Regex.Matches(Grid(site), "<tr>").Count - 1;
    }

    [Fact]
    public void FirstLoadRendersBothGroupsFromTheFirstRow()
    {
        Site site = new Site();
        string html = site.Get("TestEditItem.aspx");
        Assert.Contains("<td class=\"Grouptitle0\" colspan=\"4\">Book</td>", html);
        Assert.Contains("<div class='Grouptitle1'>Review</div><ul class='Groupcontent'>", html);
        Assert.Contains("<span id=\"MyEditItem1_book_label_code\">B&amp;1</span>", html);
        Assert.Matches("<input type=\"text\" value=\"Journey\" name=\"MyEditItem1\\$book_textbox_title\"", html);
        Assert.Matches("<textarea [^>]*name=\"MyEditItem1\\$book_textbox_note\"[^>]*>\\s*A long road.</textarea>", html);
        Assert.Contains("<option selected=\"selected\" value=\"history\">History</option>", html);
        Assert.Contains("value=\"fair\" checked=\"checked\"", html);
    }

    [Fact]
    public void UpdateWritesTheEnteredValuesIntoTheRow()
    {
        Site site = new Site();
        site.Get("TestEditItem.aspx");
        // The empty year shows as &nbsp; in the grid below, so an empty entry leaves that int
        // column without a value.
        Click(site, "更新", "MyEditItem1$book_textbox_title", "Voyage", "MyEditItem1$book_dropdownlist_kind", "novel", "MyEditItem1$book_textbox_year", "");
        Assert.Contains("<td>B&1</td><td>Voyage</td><td>novel</td><td>A long road.</td><td>fair</td><td>&nbsp;</td>", Grid(site));
        Assert.Equal(2, GridRows(site));
        Assert.Contains("&lt;update&gt; Voyage", site.Html);
    }

    [Fact]
    public void AddGivesOneRowMoreAndDeleteOneRowLess()
    {
        Site site = new Site();
        site.Get("TestEditItem.aspx");
        // Add takes the other fields from the form as posted back, so the new row repeats the
        // first book's kind and note.
        Click(site, "增加", "MyEditItem1$book_textbox_title", "Sagas");
        Assert.Equal(3, GridRows(site));
        Assert.Contains("<td>Sagas</td><td>history</td><td>A long road.</td>", Grid(site));
        // Delete removes the row being edited, which is the first one, so Journey leaves the grid.
        Click(site, "删除");
        Assert.Equal(2, GridRows(site));
        Assert.DoesNotContain("Journey", Grid(site));
    }

    [Fact]
    public void EditLabelKeepsTheTypedTextAndLabelModeEncodes()
    {
        Site site = new Site();
        string html = site.Get("TestEditItem.aspx");
        Assert.Contains("<span>&lt;b&gt;MyEditLabel&lt;/b&gt; &amp; label mode</span>", html);
        string name = Site.Attribute(Regex.Match(html, "<input [^>]*name=\"MyEditLabel1\\$[^>]*>").Value, "name");
        site.PostBack(name, "typed & text", "Button1", "Send");
        Assert.Matches("<input [^>]*value=\"typed &amp; text\" name=\"MyEditLabel1\\$", site.Html);
        // This postback sends only the button. The typed text still reaches the server because
        // PostBack copies the text input from the page just returned.
        site.PostBack("Button1", "Send");
        Assert.Matches("<input [^>]*value=\"typed &amp; text\" name=\"MyEditLabel1\\$", site.Html);
        Assert.Contains("<span>&lt;b&gt;MyEditLabel&lt;/b&gt; &amp; label mode</span>", site.Html);
    }
}
