/*
 * Writes a small layout to a temp file, builds a WebEdit from it, and checks the names, counts and
 * values read at every level.
 */
using System.IO;
using Ixbelia.WebControls;
using Xunit;

public class WebEditTests
{
    [Fact]
    public void ReadsGroupsItemsAndSelectItemsFromTheConfigurationFile()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path,
            "<root><group Name='Base' GroupType='table' columnNum='4'>" +
            "<item Name='Title' AddText=':' ItemType='textbox' ColumnName=' title ' MultiRow='true' width='200' height='60'/>" +
            "<item Name='Kind' ItemType='dropdownlist' ColumnName='kind'><select Name='Book' valuestr='b'/><select Name='Disc' valuestr='d'/></item>" +
            "</group><group Name='More' GroupType='div'/></root>");
        WebEdit edit = new WebEdit("edit", path);

        Assert.Equal("edit", edit.Name);
        Assert.Equal(2, edit.GroupItems.Length);
        GroupItem table = edit.GroupItems[0];
        Assert.Equal(new object[] { "Base", "table", 4, 2 }, new object[] { table.Name, table.GroupType, table.columnNum, table.EditItems.Length });
        EditItem title = table.EditItems[0];
        Assert.Equal(new object[] { "Title", ":", "textbox", "title", true, 200, 60, 0 },
            new object[] { title.Name, title.AddText, title.ItemType, title.ColumnName, title.MultiRow, title.width, title.height, title.SelectItems.Length });
        EditItem kind = table.EditItems[1];
        Assert.Equal(new object[] { null, false, 0, 0 }, new object[] { kind.AddText, kind.MultiRow, kind.width, kind.height });
        Assert.Equal(new[] { "Book", "b", "Disc", "d" },
            new[] { kind.SelectItems[0].Name, kind.SelectItems[0].valuestr, kind.SelectItems[1].Name, kind.SelectItems[1].valuestr });
        // A group with no columnNum and no items gives 0 and an empty array.
        Assert.Equal(new object[] { "More", "div", 0, 0 },
            new object[] { edit.GroupItems[1].Name, edit.GroupItems[1].GroupType, edit.GroupItems[1].columnNum, edit.GroupItems[1].EditItems.Length });
    }
}
