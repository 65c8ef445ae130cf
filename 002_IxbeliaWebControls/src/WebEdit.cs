/*
 * Builds the group, item and select tree of a WebEdit from an XML layout. BindGroup walks the
 * direct <group> children of the given node, then their <item> children, then those items'
 * <select> children. Every attribute is read through Attribute, which falls back to the value a
 * newly created object already holds.
 */
using System;
using System.Xml;

namespace Ixbelia.WebControls
{
    public partial class WebEdit
    {
        // Fills GroupItems from the <group>, <item> and <select> elements under root, in document
        // order. Each attribute is named as its field; a missing attribute leaves the field's default.
        // ColumnName is trimmed, as MyEditItem indexes the row by it.
        private void BindGroup(XmlNode root)
        {
            XmlNodeList groups = root.SelectNodes("group");
            // The array is replaced on each call, so a second call drops the groups read before
            // it; a root with no <group> gives an empty array, not null.
            m_GroupItems = new GroupItem[groups.Count];
            for (int i = 0; i < groups.Count; i++)
            {
                GroupItem group = new GroupItem();
                group.Name = Attribute(groups[i], "Name", group.Name);
                group.GroupType = Attribute(groups[i], "GroupType", group.GroupType);
                // A missing columnNum is turned into text and parsed back, so it keeps its
                // default. One that is present but empty, or is not a whole number, makes
                // Convert.ToInt32 throw FormatException.
                group.columnNum = Convert.ToInt32(Attribute(groups[i], "columnNum", group.columnNum.ToString()));
                XmlNodeList items = groups[i].SelectNodes("item");
                group.EditItems = new EditItem[items.Count];
                for (int j = 0; j < items.Count; j++)
                {
                    EditItem item = new EditItem();
                    item.Name = Attribute(items[j], "Name", item.Name);
                    item.ItemType = Attribute(items[j], "ItemType", item.ItemType);
                    // Convert.ToBoolean accepts "true" or "false" in any letter case; "1" or "yes"
                    // throws FormatException.
                    item.MultiRow = Convert.ToBoolean(Attribute(items[j], "MultiRow", item.MultiRow.ToString()));
                    item.AddText = Attribute(items[j], "AddText", item.AddText);
                    item.ColumnName = Attribute(items[j], "ColumnName", item.ColumnName)?.Trim();
                    item.width = Convert.ToInt32(Attribute(items[j], "width", item.width.ToString()));
                    item.height = Convert.ToInt32(Attribute(items[j], "height", item.height.ToString()));
                    XmlNodeList selects = items[j].SelectNodes("select");
                    item.SelectItems = new SelectItem[selects.Count];
                    for (int k = 0; k < selects.Count; k++)
                    {
                        SelectItem select = new SelectItem();
                        select.Name = Attribute(selects[k], "Name", select.Name);
                        select.valuestr = Attribute(selects[k], "valuestr", select.valuestr);
                        item.SelectItems[k] = select;
                    }
                    group.EditItems[j] = item;
                }
                m_GroupItems[i] = group;
            }
        }

        private static string Attribute(XmlNode node, string name, string defaultValue)
        {
            // Attribute names match case-sensitively, so an attribute written as columnnum is
            // ignored. An attribute that is present with an empty value returns the empty string,
            // not the default.
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }
    }
}
