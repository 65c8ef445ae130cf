/*
 * Builds one Office Web Components chart per instance and writes it out as a GIF image. The
 * constructor creates the chart space and a single chart, and stores the output folder, the size
 * and the font settings. It also styles the legend and the title. One of the Create methods then
 * adds series data, passed to the chart as tab-joined literal strings taken from OWCSeriesClass
 * arrays, with every label font drawn from the shared OWCChartFontStyle. ExportPictuire writes the
 * image, and before each export the output folder is emptied once it holds more than ten files.
 */
using System;



using OWC10;


using System.IO;

namespace OWCChart
{
    /// <summary>
    /// 用这个类创建OWC图表

    /// </summary>

    public class OWCChartFactory
    {
        /// <summary>
        /// Chart space that owns objChart; it is the object that ExportPictuire renders to the
        /// image file.
        /// </summary>
        private ChartSpaceClass objCSpace;

        /// <summary>
        /// The one chart added in the constructor; the Create methods add their series to it.
        /// </summary>
        private ChChart objChart;

        /// <summary>
        /// Folder that the GIF is written to and that ClearImages empties; ExportPictuire joins it
        /// to m_imageName with a backslash.
        /// </summary>
        private string m_imagePath;

        /// <summary>
        /// Fixed once at construction, so repeated exports from the same instance write to the same
        /// file name.
        /// </summary>
        private string m_imageName;

        /// <summary>
        /// Pixel size of the exported image; it is used only at export time and not while building
        /// the chart.
        /// </summary>
        private int m_width;
        private int m_height;

        /// <summary>
        /// Supplies every legend, title, axis and data-label font; its getters fill in defaults for
        /// any font left null.
        /// </summary>
        private OWCChartFontStyle m_OWCChartFontStyle;

        /// <summary>
        /// 构造函数

        /// </summary>

        /// <param name="ChartTitle">图表标题</param>

        /// <param name="PicPath">图片路径（绝对路径）</param>

        public OWCChartFactory(string ChartTitle, string PicPath, int Width, int Height, OWCChartFontStyle myChartFont)
        {
            // A new GUID per chart, so no export writes over another chart's image.
            m_imageName = System.Guid.NewGuid().ToString() + ".gif";

            // The chart space has to exist before Charts.Add below can create the chart inside it.
            objCSpace = new ChartSpaceClass();

            m_imagePath = PicPath;

            m_width = Width;
            m_height = Height;

            //设置字体格式

            m_OWCChartFontStyle = myChartFont;

            //添加Chart

            //默认为二维柱状图模式

            objChart = objCSpace.Charts.Add(0);

            //是否显示标签标注

            objChart.HasLegend = true;

            // The font-style getters build default fonts on first read, so a style object with no
            // fonts set still yields a name, size and bold flag here.
            objChart.Legend.Font.Name = m_OWCChartFontStyle.LengendFont.FamilyName;

            objChart.Legend.Font.Bold = m_OWCChartFontStyle.LengendFont.IsBold;

            objChart.Legend.Font.Size = m_OWCChartFontStyle.LengendFont.FontSize;

            //是否显示图表标题

            objChart.HasTitle = true;

            //图表标题

            objChart.Title.Caption = ChartTitle;

            objChart.Title.Font.Name = m_OWCChartFontStyle.TitleFont.FamilyName;

            objChart.Title.Font.Bold = m_OWCChartFontStyle.TitleFont.IsBold;

            objChart.Title.Font.Size = m_OWCChartFontStyle.TitleFont.FontSize;
        }

        /// <summary>
        /// 创建多列图

        /// </summary>

        /// <param name="XDescription">横坐标描述</param>

        /// <param name="YDescription">纵坐标描述</param>

        /// <param name="SeriesItems">数据项</param>

        public void CreateMultiColumns(string XDescription, string YDescription, OWCSeriesClass[] SeriesItems)
        {
            // A null or empty description leaves the horizontal axis untitled; only non-empty text
            // turns the title on and styles it with CommonFont.
            if (XDescription != "" && XDescription != null)
            {
                //是否显示横坐标数据标题
                objChart.Axes[0].HasTitle = true;

                //横坐标数据标题
                objChart.Axes[0].Title.Caption = XDescription;

                objChart.Axes[0].Title.Font.Name = m_OWCChartFontStyle.CommonFont.FamilyName;

                objChart.Axes[0].Title.Font.Bold = m_OWCChartFontStyle.CommonFont.IsBold;

                objChart.Axes[0].Title.Font.Size = m_OWCChartFontStyle.CommonFont.FontSize;
            }

            // The vertical axis follows the same rule, so each axis title can be shown or left out
            // independently of the other.
            if (YDescription != "" && YDescription != null)
            {
                //是否显示纵坐标数据标题
                objChart.Axes[1].HasTitle = true;

                //纵坐标数据标题
                objChart.Axes[1].Title.Caption = YDescription;

                objChart.Axes[1].Title.Font.Name = m_OWCChartFontStyle.CommonFont.FamilyName;

                objChart.Axes[1].Title.Font.Bold = m_OWCChartFontStyle.CommonFont.IsBold;

                objChart.Axes[1].Title.Font.Size = m_OWCChartFontStyle.CommonFont.FontSize;
            }

            //新建系列组

            for (int i = 0; i < SeriesItems.Length; i++)
            {
                // Each series is added at its own index i, so the chart keeps the array order; an
                // empty array adds no series, leaving only the titles.
                ChSeries thisSeries = objChart.SeriesCollection.Add(i);

                //数据名称

                string[] thisItemX = SeriesItems[i].AxesItemsX;

                //数据取值

                string[] thisItemY = SeriesItems[i].AxesItemsY;

                // With chDataLiteral the argument is the data itself. The two arrays are joined
                // with tabs, so X {"Jan","Feb"} with Y {"5","8"} becomes "Jan\tFeb" and "5\t8",
                // which gives two points.
                thisSeries.SetData(ChartDimensionsEnum.chDimSeriesNames, (int)ChartSpecialDataSourcesEnum.chDataLiteral, SeriesItems[i].SeriesName);

                //横坐标数据

                thisSeries.SetData(ChartDimensionsEnum.chDimCategories, (int)ChartSpecialDataSourcesEnum.chDataLiteral, string.Join("\t", thisItemX));

                //纵坐标数据

                thisSeries.SetData(ChartDimensionsEnum.chDimValues, (int)ChartSpecialDataSourcesEnum.chDataLiteral, string.Join("\t", thisItemY));

                //添加数据显示（添加数值与标题）

                thisSeries.DataLabelsCollection.Add();

                //设置显示数值

                thisSeries.DataLabelsCollection[0].HasValue = true;

                //设置不显示百分比

                thisSeries.DataLabelsCollection[0].HasPercentage = false;

                //设置数据字体

                thisSeries.DataLabelsCollection[0].Font.Name = m_OWCChartFontStyle.CommonFont.FamilyName;

                thisSeries.DataLabelsCollection[0].Font.Size = m_OWCChartFontStyle.CommonFont.FontSize;

                thisSeries.DataLabelsCollection[0].Font.Bold = m_OWCChartFontStyle.CommonFont.IsBold;
            }
        }

        /// <summary>
        /// 创建柱状图

        /// </summary>

        /// <param name="XDescription">横坐标描述</param>

        /// <param name="YDescription">纵坐标描述</param>

        /// <param name="OneSeriesItem">一项数据集</param>

        public void CreateOneColumn(string XDescription, string YDescription, OWCSeriesClass OneSeriesItem)
        {
            CreateMultiColumns(XDescription, YDescription, new OWCSeriesClass[] { OneSeriesItem });
        }

        /// <summary>
        /// 创建饼图

        /// </summary>

        /// <param name="thisItem"></param>

        public void CreateSinglePie(OWCSeriesClass thisItem)
        {
            //修改图表为饼图类型

            objChart.Type = ChartChartTypeEnum.chChartTypePie3D;

            // A pie takes a single series, so only index 0 is filled; the type set just above
            // replaces the default column type from the constructor.
            ChSeries thisSeries = objChart.SeriesCollection.Add(0);

            //数据

            string[] thisItemX = thisItem.AxesItemsX;

            //数据取值

            string[] thisItemY = thisItem.AxesItemsY;

            //设置数据描述

            thisSeries.SetData
                (
                ChartDimensionsEnum.chDimSeriesNames, (int)ChartSpecialDataSourcesEnum.chDataLiteral, thisItem.SeriesName
                );

            //横坐标数据

            thisSeries.SetData
                (
                ChartDimensionsEnum.chDimCategories, (int)ChartSpecialDataSourcesEnum.chDataLiteral, string.Join("\t", thisItemX)
                );

            //纵坐标数据

            thisSeries.SetData
                (
                ChartDimensionsEnum.chDimValues, (int)ChartSpecialDataSourcesEnum.chDataLiteral, string.Join("\t", thisItemY)
                );

            //添加数据显示（添加数值与标题）

            thisSeries.DataLabelsCollection.Add();

            //设置是否显示数值

            thisSeries.DataLabelsCollection[0].HasValue = false;

            //设置是否显示百分比

            thisSeries.DataLabelsCollection[0].HasPercentage = true;

            //设置数据字体

            thisSeries.DataLabelsCollection[0].Font.Name = m_OWCChartFontStyle.CommonFont.FamilyName;
            // Pie labels use the same CommonFont as the column labels but show the percentage
            // instead of the raw value, centred on each slice.
            thisSeries.DataLabelsCollection[0].Font.Size = m_OWCChartFontStyle.CommonFont.FontSize;
            thisSeries.DataLabelsCollection[0].Font.Bold = m_OWCChartFontStyle.CommonFont.IsBold;

            //设置标题位置

            thisSeries.DataLabelsCollection[0].Position = ChartDataLabelPositionEnum.chLabelPositionCenter;
        }

        /// <summary>
        /// 输出图表图片，返回图片文件名

        /// </summary>

        public string ExportPictuire()
        {
            // Clearing runs before the export, so the image about to be written is never among the
            // deleted files.
            ClearImages();
            // Only the file name is returned, without the folder, so the caller has to combine it
            // with the folder to reach the file.
            objCSpace.ExportPicture(m_imagePath + @"\" + m_imageName, "GIF", m_width, m_height);
            return m_imageName;
        }

        /// <summary>
        /// 清除图表文件夹中的现有图表（当图表不多于10张时不作任何操作）

        /// </summary>

        private void ClearImages()
        {
            // Lists every file in the folder, not only the GIFs written here.
            string[] filesPath = Directory.GetFiles(m_imagePath);

            // With ten files or fewer nothing is removed. With eleven or more, every file is
            // tried, so the folder drops to zero files plus any that could not be deleted.
            if (filesPath.Length > 10)
            {
                for (int i = 0; i < filesPath.Length; i++)
                {
                    // A failed delete is swallowed, so the loop goes on to the remaining files and
                    // the export still runs.
                    try
                    {
                        File.Delete(filesPath[i]);
                    }
                    catch
                    {
                        //当文件被占用
                    }
                }
            }
        }
    }
}
