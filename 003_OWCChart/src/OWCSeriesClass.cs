/*
 * Holds one chart series: a name plus parallel category and value arrays, which the chart factory
 * joins with tabs. SetDataSource fills both arrays from a DataTable, one element per row.
 */
using System.Data;

namespace OWCChart
{
    /// <summary>
    /// 一个系列列数据

    /// </summary>

    public class OWCSeriesClass
    {
        private string m_strSeriesName;
        /// <summary>
        /// 系列列名称

        /// </summary>

        public string SeriesName
        {
            get
            {
                return m_strSeriesName;
            }

            set
            {
                m_strSeriesName = value;
            }
        }

        private string[] m_AxesItemsX;

        /// <summary>
        /// 横坐标数据

        /// </summary>

        public string[] AxesItemsX
        {
            get
            {
                return m_AxesItemsX;
            }

            set
            {
                m_AxesItemsX = value;
            }
        }

        private string[] m_AxesItemsY;
        /// <summary>
        /// 纵坐标数据

        /// </summary>

        public string[] AxesItemsY
        {
            get
            {
                return m_AxesItemsY;
            }

            set
            {
                m_AxesItemsY = value;
            }
        }

        /// <summary>
        /// 根据DataTable数据设置X,Y相应的值

        /// </summary>

        /// <param name="dt">dataTable</param>

        /// <param name="CatalogField">标题字段名称（如果字段为空，则设置为“UnKnown”）</param>

        /// <param name="ValueField">值字段名称</param>

        public void SetDataSource(DataTable dt, string CatalogField, string ValueField)
        {
            // Both arrays are replaced with new ones sized to the row count, so earlier data is
            // dropped and an empty table gives two empty arrays.
            int count = dt.Rows.Count;

            m_AxesItemsX = new string[count];

            m_AxesItemsY = new string[count];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A null category becomes "UnKnown", so rows (a,3) and (null,5) give X
                // {"a","UnKnown"} and Y {"3","5"}. A null value is not replaced, because DBNull
                // turns into an empty string.
                if (dt.Rows[i].IsNull(CatalogField))
                    m_AxesItemsX[i] = "UnKnown";

                else
                    m_AxesItemsX[i] = dt.Rows[i][CatalogField].ToString();
                m_AxesItemsY[i] = dt.Rows[i][ValueField].ToString();
            }
        }
    }
}
