using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using OWCChart;

namespace WebApplication1
{
	public class TestOWCChart : System.Web.UI.Page
	{
		/// <summary>
		/// Appended to Server.MapPath(".") to give the folder the chart image is written to, and
		/// reused in the image URL, so both must name the same folder.
		/// </summary>
		const string m_imagePath = "\\OutImages\\"; 
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		
		private DataTable testDataSource;
		private void Page_Load(object sender, System.EventArgs e)
		{
			testDataSource = BindDataSource();
			// The table is rebuilt on every request because it is not kept between postbacks; the
			// chart is drawn here only on first load, after that only when the chart type changes.
			if (!IsPostBack) 
			{
				CreateChart();
			}
		}
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private DataTable BindDataSource()
		{
			///create test DataTable
			DataTable dt = new DataTable("Test");
			DataColumn dcCatalog = new DataColumn("Catalog",typeof(string));
			dt.Columns.Add(dcCatalog);
			DataColumn dcAmount = new DataColumn("amount",typeof(int));
			dt.Columns.Add(dcAmount);
			DataRow dr;
			
			//ad 40 rows of records.
			for(int i = 0;i <40 ;i++)
			{
				dr = dt.NewRow();//every time you should create the rows
				dr["Catalog"] = "Catalog"+i.ToString();
				dr["amount"] = i;
				//add this row into the test table
				dt.Rows.Add(dr);			
			}
			return dt;
		}
		private void CreateChart()
		{
			string physicalPath = Server.MapPath(".")+m_imagePath;
			OWCChartFactory chartFactory = new OWCChartFactory("test",physicalPath ,480 ,360,new OWCChartFontStyle());
			
			///Series definition, you can modify the arguments to implement different effects.
			OWCSeriesClass series1 = new OWCSeriesClass();
			///SeriesName means the show of Label in the top-right corner.
			series1.SeriesName = "haha";
			series1.SetDataSource(testDataSource,"Catalog","amount");///bind the data source for the series
			//set the type of your chart
			switch(RadioButtonList1.SelectedValue)
			{
				case "Column":
					chartFactory.CreateOneColumn("x","y",series1);
					break;
				case "Pie":
					chartFactory.CreateSinglePie(series1);					
					break;
			}

			// Returns only the file name; the folder comes from the path given to the factory.
			string picName = chartFactory.ExportPictuire();				
			
			
			// Must point to the same folder the factory saved into.
			Image1.ImageUrl = "."+m_imagePath+picName;
		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CreateChart();
		}

	}
}
