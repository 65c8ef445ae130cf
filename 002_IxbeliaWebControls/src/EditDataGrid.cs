/*
 * Builds an ASP.NET edit form for one DataRow, with its layout taken from a WebEdit object created
 * from ControlName and ConfigFile. CreateChildControls first renders a bar of add, update and
 * delete links, then walks WebEdit.GroupItems and lays each group out as a list or a table of
 * labelled inputs. Every input gets an ID made from the WebEdit name, the item type and the column
 * name. When a link is clicked, getChangeRowData rebuilds those IDs, copies the input values into
 * a row and raises RowDataChange with a RowChangeEventArgs. RowOfEditItem must be set before the
 * child controls are built, or the inputs stay empty. A designer class shows a single placeholder
 * input in the visual designer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Ixbelia.WebControls
{
	[DefaultProperty("Text")]
	[ToolboxData("<{0}:MyEditItem runat=server></{0}:MyEditItem>")]
	[Designer(typeof(MyEditItemDesign))]
	public class MyEditItem:WebControl,INamingContainer 
	{
          /// <summary>
          /// Created in CreateChildControls. Its Name prefixes every input ID, and getChangeRowData
          /// reads it again on postback, so the child controls must exist before a command is
          /// handled.
          /// </summary>
          protected WebEdit myWebEdit;
		protected DataRow m_Row;
		protected LinkButton  Add_LinkButton; 
		protected LinkButton  Update_LinkButton; 
		protected LinkButton  Delete_LinkButton; 
		public delegate void RowDataChangeEventHanlder(object sender,RowChangeEventArgs e);    
		public event RowDataChangeEventHanlder RowDataChange;
		protected string m_imagePath;
		protected string m_ControlName;
		protected string m_ConfigFile;
		/// <summary>
		/// Copy of the row's values, written to ViewState under the control's UniqueID plus
		/// "_rowArray" whenever RowOfEditItem is set.
		/// </summary>
		private object[] rowArray;

		[Category("Appearance"),DefaultValue("images/"),Bindable(true)]
		public string ImagePath
		{
			// A value set during this request wins; otherwise the value saved in ViewState under a
			// UniqueID-based key is returned, so it survives postbacks. Returns null if neither
			// was set.
			get
			{
				if(m_imagePath!=null)
					return m_imagePath;
				else
					return (string)ViewState[this.UniqueID + "_m_imagePath"];
			}
			set
			{
				m_imagePath = value;
				ViewState[this.UniqueID + "_m_imagePath"] = value ;				
			}
		}
		[Category("Appearance"),DefaultValue("EditemOne/"),Bindable(true)]
		public string ControlName
		{
			get
			{
				if (m_ControlName!=null)
					return m_ControlName;
				else
					return (string)this.ViewState[this.UniqueID + "_m_ControlName"];
			
			}
			set
			{
				m_ControlName = value;				
				ViewState[this.UniqueID + "_m_ControlName"] = value ;				
			}
		}

		[Category("Appearance"),DefaultValue("GroupEditItemConfig.xml"),Bindable(true)]
		public string ConfigFile
		{
			get
			{
				if (m_ConfigFile!=null)
					return m_ConfigFile;
				else
					return (string)this.ViewState[this.UniqueID + "_m_ConfigFile"];			
			}
			set
			{
				m_ConfigFile = value;				
				ViewState[this.UniqueID + "_m_ConfigFile"] = value ;				
			}
		}


		public  DataRow RowOfEditItem
		{
			get
			{
				return m_Row;
			}		
			set
			{
				m_Row = value;
				// ItemArray is read at once, so setting this property to null throws.
				rowArray=m_Row.ItemArray;
				ViewState[this.UniqueID + "_" + "rowArray"] = rowArray;
			}
		}
		public MyEditItem()
		{
		}
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);	
		}

		/// <summary>
		/// Output order matters for the page: a navigation div holding the three links with their
		/// icons, then an All_div wrapper holding every group.
		/// </summary>
		protected override void CreateChildControls() 
		{	
			myWebEdit=new WebEdit(this.ControlName,ConfigFile);
			Controls.Add(new LiteralControl("<div id='EditItem_navigate'>"));
			Controls.Add(new LiteralControl("<img src='"+ImagePath+"/saveitem.gif' align='absmiddle' />"));
			Add_LinkButton=new LinkButton();
			Add_LinkButton.Text ="增加";
			Controls.Add(Add_LinkButton);	
			Add_LinkButton.Command +=new CommandEventHandler(LinkButton_Command);
			Add_LinkButton.CommandName="add";
			// The click handler returns the result of the confirm dialog. Choosing cancel returns
			// false, which stops the postback, so Command fires only after the user confirms.
			Add_LinkButton.Attributes.Add("onclick","return window.confirm('Are you sure this operation?')");
			Controls.Add(new LiteralControl("<img src='"+ImagePath+"/updateitem.gif' align='absmiddle'  />"));
			Update_LinkButton=new LinkButton();
			Update_LinkButton.Text ="更新";						
			Update_LinkButton.CommandName="update";
			Update_LinkButton.Command +=new CommandEventHandler(LinkButton_Command);
			Controls.Add(Update_LinkButton);	
			Update_LinkButton.Attributes.Add("onclick","return window.confirm('Are you sure this operation?')");
			Controls.Add(new LiteralControl("<img src='"+ImagePath+"/delitem.gif'align='absmiddle'  />"));
			Delete_LinkButton=new LinkButton();
			Delete_LinkButton.Text ="删除";
			Delete_LinkButton.Command +=new CommandEventHandler(LinkButton_Command);
			Delete_LinkButton.CommandName="delete";
			Controls.Add(Delete_LinkButton);	
			Delete_LinkButton.Attributes.Add("onclick","return window.confirm('Are you sure this operation?')");
			Controls.Add(new LiteralControl("</div>"));

			Controls.Add(new LiteralControl("<div id='All_div'>"));
			CreateGroup(myWebEdit.GroupItems);
			
			Controls.Add(new LiteralControl("</div>"));
			
		}
		
		/// <summary>
		/// GroupType "div" renders a title div and an unordered list; "table" renders a Table whose
		/// first row holds a title cell spanning columnNum cells. Any other type adds nothing. The
		/// title class carries the group index, so the third group gets "Grouptitle2".
		/// </summary>
		private void CreateGroup(GroupItem[] myGroups) 
		{			
			for(int i=0;i<myGroups.Length;i++)
			{
				switch(myGroups[i].GroupType)
				{
					case "div":
						LiteralControl mytitle=new LiteralControl("<div class='Grouptitle"+i.ToString()+"'>"+myGroups[i].Name+"</div>");
						this.Controls.Add(mytitle);			
						LiteralControl mycontent=new LiteralControl("<ul class='Groupcontent'>");
						this.Controls.Add(mycontent);
						getItems(this,myGroups[i].EditItems);
						this.Controls.Add(new LiteralControl("</ul>"));
						break;							   
					case "table":
						Table mytable=new Table();
						mytable.Attributes.Add("class","Group_tab");
						mytable.Attributes.Remove("border");
						TableCell mytitlecell=new TableCell();
						mytitlecell.CssClass="Grouptitle"+i.ToString();
						mytitlecell.Text =myGroups[i].Name;
						mytitlecell.ColumnSpan=myGroups[i].columnNum;
						TableRow myrowtitle=new TableRow();
						myrowtitle.Cells.Add(mytitlecell);
						mytable.Rows.Add(myrowtitle);
						CreateTableItems(mytable,myGroups[i].EditItems,myGroups[i].columnNum);
						this.Controls.Add(mytable);
						break;
				}
			}
		}
		/// <summary>
		/// Adds each item to thisControl as an li holding a caption label (Name plus AddText) and
		/// the input. An unrecognised ItemType still produces an empty li.
		/// </summary>
		private void getItems(Control thisControl,EditItem[] myItems)
		{			
			Control newControl=thisControl;	
			for(int i=0;i<myItems.Length;i++)
			{
				LiteralControl li=new LiteralControl("<li>");
				newControl.Controls.Add(li);
				Label mylabel=new Label();
				switch(myItems[i].ItemType)
				{
					case "textbox":
						mylabel.Text =myItems[i].Name+myItems[i].AddText;
						TextBox mytextbox=new TextBox();
						// For example, WebEdit name "Edit1", type "textbox" and column "Price"
						// give "Edit1_textbox_Price". getChangeRowData builds the same string to
						// find this box again.
						mytextbox.ID =myWebEdit.Name+"_"+myItems[i].ItemType+"_"+myItems[i].ColumnName;
						// Fills the box only when a row is bound and the configured column exists
						// in its table, so a config naming a missing column leaves the box blank
						// instead of throwing.
						if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myItems[i].ColumnName)))
							mytextbox.Text =RowOfEditItem[myItems[i].ColumnName].ToString();
						if(myItems[i].width!=0)
							mytextbox.Width =Unit.Pixel(myItems[i].width);
						if(myItems[i].MultiRow)
						{
							mytextbox.TextMode = TextBoxMode.MultiLine;
							mytextbox.Height=myItems[i].height;												
						}
						newControl.Controls.Add(mylabel);
						newControl.Controls.Add(mytextbox);
						break;
					case "label":
						mylabel.Text =myItems[i].Name+myItems[i].AddText;
						Label mylabel2=new Label();
						mylabel2.ID =myWebEdit.Name+"_"+myItems[i].ItemType+"_"+myItems[i].ColumnName;
						if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myItems[i].ColumnName)))
							mylabel2.Text =HttpUtility.HtmlEncode(RowOfEditItem[myItems[i].ColumnName].ToString());
						newControl.Controls.Add(mylabel);
						newControl.Controls.Add(mylabel2);
						break;
					case "dropdownlist":
						mylabel.Text =myItems[i].Name+myItems[i].AddText;
						DropDownList mydropdownlist=new DropDownList();
						mydropdownlist.ID =myWebEdit.Name+"_"+myItems[i].ItemType+"_"+myItems[i].ColumnName;
						for(int j=0;j<myItems[i].SelectItems.Length;j++)
						{
							ListItem myItem=new ListItem(myItems[i].SelectItems[j].Name,myItems[i].SelectItems[j].valuestr);
							mydropdownlist.Items.Add(myItem);
						}
						// The extra IsNull check skips database nulls, which leaves the list on
						// its default item.
						if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myItems[i].ColumnName))&&(!RowOfEditItem.IsNull(myItems[i].ColumnName)))
							mydropdownlist.SelectedValue =RowOfEditItem[myItems[i].ColumnName].ToString();
						newControl.Controls.Add(mylabel);
						newControl.Controls.Add(mydropdownlist);
						break;
					case "radiobuttonlist":
						mylabel.Text =myItems[i].Name+myItems[i].AddText;
						RadioButtonList myradiobuttonlist=new RadioButtonList();
						myradiobuttonlist.ID =myWebEdit.Name+"_"+myItems[i].ItemType+"_"+myItems[i].ColumnName;
						for(int j=0;j<myItems[i].SelectItems.Length;j++)
						{
							ListItem myItem=new ListItem(myItems[i].SelectItems[j].Name,myItems[i].SelectItems[j].valuestr);
							myradiobuttonlist.Items.Add(myItem);
						}
						if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myItems[i].ColumnName))&&(!RowOfEditItem.IsNull(myItems[i].ColumnName)))
							myradiobuttonlist.SelectedValue =RowOfEditItem[myItems[i].ColumnName].ToString();
						// Flow layout with horizontal direction renders the buttons inline, so
						// they fit inside the surrounding li.
						myradiobuttonlist.RepeatLayout=RepeatLayout.Flow;
						myradiobuttonlist.RepeatDirection=RepeatDirection.Horizontal;
						newControl.Controls.Add(mylabel);
						newControl.Controls.Add(myradiobuttonlist);
						break;
				}
				newControl.Controls.Add(new LiteralControl("</li>"));
			}			
		}
		/// <summary>
		/// columnNum counts cells, and each item uses two of them (caption and input), so a row
		/// holds columnNum/2 items. Example: 5 items with columnNum 4 gives 2 per row. Since 5 % 2
		/// = 1, rowNum is 5/2 + 1 = 3. In the last row, index 5 reaches the item count and the
		/// inner loop breaks.
		/// </summary>
		protected void CreateTableItems(Table myTable,EditItem[] myItems,int columnNum)
		{
			int rowNum=0;
			if((myItems.Length % (columnNum/2))!=0)
				rowNum=myItems.Length/(columnNum/2)+1;
			else
				rowNum=myItems.Length/(columnNum/2);
			for(int i=0;i<rowNum;i++)
			{
				TableRow thisRow=new TableRow();
				for(int j=0;j<columnNum/2;j++)
				{
					TableCell mytitleTableCell=new TableCell();						
					int EditItemNum=i*(columnNum/2)+j;
					if(EditItemNum>=myItems.Length)
						break;
					// A failure while reading the item is rethrown as a new Exception whose
					// message carries the item index and the original message.
					try
					{
						mytitleTableCell.Text =myItems[EditItemNum].Name+myItems[EditItemNum].AddText;
						// Cells are styled per item by overall index. Item 3 gets "EditItem_3_1"
						// on its caption and "EditItem_3_2" on its input.
						mytitleTableCell.CssClass="EditItem_"+EditItemNum.ToString()+"_1";
					}
					catch(Exception ex)
					{
						throw new Exception("数组:"+EditItemNum.ToString()+" 出错:"+ex.Message);
					}
					thisRow.Cells.Add(mytitleTableCell);
					TableCell myitemTableCell=new TableCell();
					myitemTableCell.CssClass="EditItem_"+EditItemNum.ToString()+"_2";
					myitemTableCell.Controls.Add(getControlByControlName(myItems[EditItemNum]));
					thisRow.Cells.Add(myitemTableCell);
				}
				myTable.Rows.Add(thisRow);
			}
		}
		/// <summary>
		/// Builds the same inputs as getItems with the same IDs and row values, but returns only
		/// the input, with no caption. An unrecognised ItemType returns a bare Control that renders
		/// nothing.
		/// </summary>
		protected Control getControlByControlName(EditItem myEditItem)
		{
			Control resultControl=new Control();
			switch(myEditItem.ItemType)
			{
				case "textbox":
					TextBox mytextbox=new TextBox();
					mytextbox.ID =myWebEdit.Name+"_"+myEditItem.ItemType+"_"+myEditItem.ColumnName;
					if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myEditItem.ColumnName)))
						mytextbox.Text =RowOfEditItem[myEditItem.ColumnName].ToString();
					if(myEditItem.width!=0)
						mytextbox.Width =Unit.Pixel(myEditItem.width);
					if(myEditItem.MultiRow)
					{
						mytextbox.TextMode = TextBoxMode.MultiLine;
						mytextbox.Height=myEditItem.height;												
					}
					resultControl=mytextbox;
					break;			
				case "label":
					Label mylabel2=new Label();
					mylabel2.ID =myWebEdit.Name+"_"+myEditItem.ItemType+"_"+myEditItem.ColumnName;
					if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myEditItem.ColumnName)))
						mylabel2.Text =HttpUtility.HtmlEncode(RowOfEditItem[myEditItem.ColumnName].ToString());
					resultControl=mylabel2;
					break;			
				case "dropdownlist":
					DropDownList mydropdownlist=new DropDownList();
					mydropdownlist.ID =myWebEdit.Name+"_"+myEditItem.ItemType+"_"+myEditItem.ColumnName;
					for(int j=0;j<myEditItem.SelectItems.Length;j++)
					{
						ListItem myItem=new ListItem(myEditItem.SelectItems[j].Name,myEditItem.SelectItems[j].valuestr);
						mydropdownlist.Items.Add(myItem);
					}
					if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myEditItem.ColumnName))&&(!RowOfEditItem.IsNull(myEditItem.ColumnName)))
						mydropdownlist.SelectedValue =RowOfEditItem[myEditItem.ColumnName].ToString();
					resultControl=mydropdownlist;						
					break;
				case "radiobuttonlist":
					RadioButtonList myradiobuttonlist=new RadioButtonList();
					myradiobuttonlist.ID =myWebEdit.Name+"_"+myEditItem.ItemType+"_"+myEditItem.ColumnName;
					for(int j=0;j<myEditItem.SelectItems.Length;j++)
					{
						ListItem myItem=new ListItem(myEditItem.SelectItems[j].Name,myEditItem.SelectItems[j].valuestr);
						myradiobuttonlist.Items.Add(myItem);
					}
					if((RowOfEditItem!=null)&&(this.ConfirmInTableColumn(myEditItem.ColumnName))&&(!RowOfEditItem.IsNull(myEditItem.ColumnName)))
						myradiobuttonlist.SelectedValue =RowOfEditItem[myEditItem.ColumnName].ToString();
					myradiobuttonlist.RepeatLayout=RepeatLayout.Flow;
					myradiobuttonlist.RepeatDirection=RepeatDirection.Horizontal;
					resultControl=myradiobuttonlist;						
					break;
			}			
			return resultControl;
		}
		
		/// <summary>
		/// Compares names case-insensitively and trims only the configured name. Reads
		/// RowOfEditItem.Table, so callers check that the row is non-null first.
		/// </summary>
		protected bool ConfirmInTableColumn(string columnName)
		{
			for(int i=0;i<RowOfEditItem.Table.Columns.Count;i++)
				if(RowOfEditItem.Table.Columns[i].ColumnName.ToLower()==columnName.Trim().ToLower())
					return true;
			return false;
		}
		/// <summary>
		/// "add" fills a fresh row from RowOfEditItem's table, so a row must be bound even when
		/// adding. NewRow does not attach that row to the table. "update" and "delete" write the
		/// inputs straight into the bound row. The event is raised only if a handler is subscribed.
		/// </summary>
		private void LinkButton_Command(Object sender,CommandEventArgs e)
		{
			RowChangeEventArgs myevent=new  RowChangeEventArgs();
			switch(e.CommandName)
			{
				case "add":
					myevent.rowChangeType=RowChangeEventArgs.RowChangeType.add;					
					DataRow newRow=RowOfEditItem.Table.NewRow();
					myevent.row=getChangeRowData(newRow);
					break;
				case "update":
					myevent.rowChangeType=RowChangeEventArgs.RowChangeType.update;
					myevent.row=getChangeRowData(RowOfEditItem);
					break;
				case "delete":
					myevent.rowChangeType=RowChangeEventArgs.RowChangeType.delete;
					myevent.row=getChangeRowData(RowOfEditItem);
					break;
			}
			if(RowDataChange!=null)
				RowDataChange(this, myevent);
		}
		/// <summary>
		/// Loops over every column of the row's table and looks for a text box and a drop-down list
		/// with the matching generated ID. Labels and radio button lists are not read back. When
		/// both a text box and a drop-down list exist for a column, the drop-down list is assigned
		/// second, so its value is the one kept.
		/// </summary>
		private DataRow getChangeRowData(DataRow row)
		{
			for(int i=0;i<row.Table.Columns.Count;i++)
			{
				string mytextbox_id=myWebEdit.Name +"_textbox_"+row.Table.Columns[i].ColumnName;
				string dropdownlist_id=myWebEdit.Name +"_dropdownlist_"+row.Table.Columns[i].ColumnName;
				TextBox mytextbox=(TextBox)this.FindControl(mytextbox_id);
				// An empty text box gives null to a column of any type but string, which cannot hold "".
				if(mytextbox!=null)
					row[row.Table.Columns[i].ColumnName]=(mytextbox.Text.Length==0&&row.Table.Columns[i].DataType!=typeof(string))?(object)DBNull.Value:mytextbox.Text ;
				DropDownList mydropdownlist=(DropDownList)this.FindControl(dropdownlist_id);
				if(mydropdownlist!=null)
					row[row.Table.Columns[i].ColumnName]=mydropdownlist.SelectedValue ;
			}
			return row;
		}
	}

	
	/// <summary>
	/// Passed to RowDataChange handlers. It carries the kind of change and the row already filled
	/// from the form.
	/// </summary>
	public class RowChangeEventArgs:EventArgs
	{
		public RowChangeEventArgs()
		{}
		public  enum RowChangeType
		{
			add,update,delete
		}
		public RowChangeType rowChangeType;
		public DataRow row;
	}

	/// <summary>
	/// Instead of the real form, the designer shows one input box sized to the control's Width, or
	/// 80 pixels when no width is set.
	/// </summary>
	public class MyEditItemDesign:ControlDesigner 
	{ 
		public MyEditItemDesign() { } 
		public override string GetDesignTimeHtml() 
		{ 
			MyEditItem editItem=(MyEditItem)Component;

			string s="";
			if (editItem.Width!= System.Web.UI.WebControls.Unit.Empty)
				s = string.Format("<input style=\"width:{0}px\" >", editItem.Width.Value);
			else
				s = string.Format("<input type=text style=\"width:{0}px\" >", 80);
			return s; 
		} 
		public override bool AllowResize 
		{ 
			get { return true; } 
		} 
		public override void UpdateDesignTimeHtml() 
		{ 
			base.UpdateDesignTimeHtml (); 
		} 
		public override DesignerVerbCollection Verbs 
		{ 
			get { return base.Verbs; } 
		} 
	} 

}
