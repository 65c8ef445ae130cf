/*
 * Holds the three fonts the chart factory uses: one for the title, one for the legend, and one for
 * axis titles and data labels. Each is a FontClass with a family name, a size and a bold flag.
 * Each property creates and caches its default font on first read while its field is null, so a
 * caller can change only the fonts it needs.
 */
using System;



namespace OWCChart
{
    /// <summary>
    /// 说明：设置OWCCHART图表的字体格式

    /// </summary>

    public class OWCChartFontStyle
    {
        /// <summary>
        /// 普通字体类

        /// </summary>

        public class FontClass
        {
            #region 字体属性

            private string m_familyName;

            /// <summary>
            /// 字体名称

            /// </summary>

            public string FamilyName
            {
                get
                {
                    return m_familyName;
                }

                set
                {
                    m_familyName = value;
                }
            }

            private int m_FontSize;
            /// <summary>
            /// 字体大小

            /// </summary>

            public int FontSize
            {
                get
                {
                    return m_FontSize;
                }

                set
                {
                    m_FontSize = value;
                }
            }

            private bool m_IsBold = false;
            /// <summary>
            /// 是否加粗

            /// </summary>

            public bool IsBold
            {
                get
                {
                    return m_IsBold;
                }

                set
                {
                    m_IsBold = value;
                }
            }
            #endregion

            /// <summary>
            /// A FontClass made here and assigned directly keeps a null family name and a size of 0
            /// until they are set, because only the outer getters fill in defaults.
            /// </summary>
            public FontClass()
            { }
        }

        /// <summary>
        /// 构造函数

        /// </summary>

        public OWCChartFontStyle()
        {
            // Routed through the setters, leaving every font null so that each one is built lazily
            // on its first read.
            TitleFont = null;

            LengendFont = null;

            CommonFont = null;
        }

        private FontClass m_TitleFont;

        /// <summary>
        /// 标题字体 默认为((Boolean)1,"Vender",(Int32)13)

        /// </summary>

        public FontClass TitleFont
        {
            get
            {
                // Null means the font was never set or was reset by assigning null. The bold,
                // size-13 default is then created once and cached, so later edits to its
                // properties persist.
                if (m_TitleFont == null)
                {
                    m_TitleFont = new FontClass();

                    m_TitleFont.IsBold = true;

                    m_TitleFont.FamilyName = "Vender";

                    m_TitleFont.FontSize = 13;
                }

                return m_TitleFont;
            }

            set
            {
                // Assigning null here makes the next read rebuild the default title font.
                m_TitleFont = value;
            }
        }

        private FontClass m_LengendFont;

        /// <summary>
        /// 字体标签（MiscTable的名字统一用这个字体显示）默认为((Boolean)0,"Vender",(Int32)10)

        /// </summary>

        public FontClass LengendFont
        {
            get
            {
                // The legend default is not bold and uses size 10, as the constructor of
                // OWCChartFactory reads it for the legend.
                if (m_LengendFont == null)
                {
                    m_LengendFont = new FontClass();

                    m_LengendFont.IsBold = false;

                    m_LengendFont.FamilyName = "Vender";

                    m_LengendFont.FontSize = 10;
                }

                return m_LengendFont;
            }

            set
            {
                m_LengendFont = value;
            }
        }

        private FontClass m_CommonFont;
        /// <summary>
        /// 普通字体//默认为((Boolean)0,"vender",(Int32)10)

        /// </summary>

        public FontClass CommonFont
        {
            get
            {
                // This default is used for axis titles and data labels; it matches the legend
                // default except that the family name is written in lower case.
                if (m_CommonFont == null)
                {
                    m_CommonFont = new FontClass();

                    m_CommonFont.IsBold = false;

                    m_CommonFont.FamilyName = "vender";

                    m_CommonFont.FontSize = 10;
                }

                return m_CommonFont;
            }

            set
            {
                m_CommonFont = value;
            }
        }
    }
}
