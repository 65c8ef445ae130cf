using System;
using System.Data;
using System.Web.UI.WebControls;
using Ixbelia.WebControls;

namespace WebApplication1
{
	public class TestEditItem : System.Web.UI.Page
	{
		protected MyEditItem MyEditItem1;
		protected DataGrid DataGrid1;
		protected MyPanel MyPanel1;
		protected MyEditLabel MyEditLabel1;

		// Kept in the session, so that the changes made through MyEditItem1 last between requests.
		private DataTable itemTable;

		private void Page_Init(object sender, System.EventArgs e)
		{
			itemTable = (DataTable)Session["itemTable"];
			if (itemTable == null)
			{
				itemTable = BindDataSource();
				Session["itemTable"] = itemTable;
			}
			// Set on every request before the control builds its inputs, which happens while the
			// posted values are loaded; the button handler reads the row again.
			MyEditItem1.ConfigFile = Server.MapPath("GroupEditItemConfig.xml");
			MyEditItem1.ControlName = "book";
			MyEditItem1.ImagePath = "images";
			// With no row left, a new row of the table lets "add" still work.
			MyEditItem1.RowOfEditItem = itemTable.Rows.Count > 0 ? itemTable.Rows[0] : itemTable.NewRow();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			MyPanel1.Text = "<no change>";
			if (!IsPostBack)
			{
				// Set once: after a postback the edit mode comes back from view state.
				MyEditLabel1.EditEnable = true;
				MyEditLabel1.Text = "Type here";
			}
		}

		private void Page_PreRender(object sender, System.EventArgs e)
		{
			DataGrid1.DataSource = itemTable;
			DataGrid1.DataBind();
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.MyEditItem1.RowDataChange += new MyEditItem.RowDataChangeEventHanlder(this.MyEditItem1_RowDataChange);
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.Page_PreRender);
		}

		private DataTable BindDataSource()
		{
			DataTable dt = new DataTable("Book");
			dt.Columns.Add("code", typeof(string));
			dt.Columns.Add("title", typeof(string));
			dt.Columns.Add("kind", typeof(string));
			dt.Columns.Add("note", typeof(string));
			dt.Columns.Add("rating", typeof(string));
			dt.Columns.Add("year", typeof(int));
			dt.Rows.Add("B&1", "Journey", "history", "A long road.", "fair", 1990);
			dt.Rows.Add("B&2", "Odes", "poetry", "Short verses.", "good", 2004);
			return dt;
		}

		private void MyEditItem1_RowDataChange(object sender, RowChangeEventArgs e)
		{
			MyPanel1.Text = "<" + e.rowChangeType + "> " + e.row["title"];
			switch (e.rowChangeType)
			{
				case RowChangeEventArgs.RowChangeType.add:
					itemTable.Rows.Add(e.row);
					break;
				case RowChangeEventArgs.RowChangeType.update:
					// The entered values are already written into the row.
					break;
				case RowChangeEventArgs.RowChangeType.delete:
					// The new row given for an empty table is in no table.
					if (e.row.RowState != DataRowState.Detached)
						itemTable.Rows.Remove(e.row);
					break;
			}
		}
	}
}
