/*
 * Provides ASP.NET server controls and a reader for an XML layout file. MyEditLabel shows its text
 * either as a child Label or, when editing is on, as a child TextBox. It rebuilds that child
 * whenever Text or EditEnable is set, and keeps its flags and text in ViewState so they survive
 * postbacks. Posted text comes back through LoadPostData. MyEditLabelDesign draws a plain input
 * box at design time, and MyPanel writes only its encoded Text. WebEdit loads the XML file and
 * hands its root node to BindGroup; GroupItem, EditItem and SelectItem are plain holders for
 * groups, items and options.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Xml;

namespace Ixbelia.WebControls
{
	#region MyEditLabel

	[ToolboxData("<{0}:MyEditLabel runat=server></{0}:MyEditLabel>")]
	[Designer(typeof(MyEditLabelDesign))]
	[DefaultProperty("Text")]
	public class MyEditLabel : Label, INamingContainer, IPostBackDataHandler
	{
        #region private
		private string text;
		
		private bool editEnable;
	
		protected Label myLabel;
		protected TextBox myText;

        protected bool m_MultiRows;
        #endregion
		public bool MultiRows
		{
			set
			{
				m_MultiRows=value;
				// The ViewState key is prefixed with UniqueID, and the getter returns false until
				// a value has been stored.
				ViewState[UniqueID+"_MultiRows"]=value;
			}
			get
			{
                bool rtn = false;
                if (ViewState[UniqueID + "_MultiRows"] != null)
                    rtn = (bool)ViewState[UniqueID + "_MultiRows"];

                return rtn;
			}
		}
		public bool EditEnable
		{
			set
			{
				editEnable=value;
				ViewState[UniqueID+"EditEnable"]=value;
				// Rebuilding here swaps the Label for a TextBox, or back, within the same request
				// rather than waiting for the next one.
				CreateChildControls();
			}
			get
			{
                bool rtn = false;
                if (ViewState[UniqueID + "EditEnable"] != null)
                    rtn = (bool)ViewState[UniqueID + "EditEnable"];

                return rtn;
			}
		}

		[Category("Appearance"), DefaultValue(""),Bindable(true)]
		public override string Text
		{
			get
			{
				// If both children have been created, the TextBox is read last, so its value wins
				// over the Label's.
				EnsureChildControls();
				if(myLabel!=null)
					text= myLabel.Text ;
				if(myText!=null)
					text = myText.Text; 
				return text;
			}
			set
			{
				text = value;
			
				// Rebuilding pushes the new value into whichever child is current, because
				// CreateChildControls copies a non-null text into it.
				CreateChildControls();
			}
		}
                
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);		
		}

		#region CreateChildControls
		protected override void CreateChildControls()
		{
			// The fields hold a value set during this request; the ViewState-backed properties bring
			// back a value set before a postback.
			if(editEnable || EditEnable)
			{
				myText=new TextBox();
                if (m_MultiRows || MultiRows)
                {
                    myText.TextMode = TextBoxMode.MultiLine;
                    myText.Height = this.Height;
                }
				
				// Clearing first keeps exactly one child, which LoadPostData relies on when it
				// reads Controls[0].
				Controls.Clear();
				Controls.Add(myText);
				// With no text from this request, the value comes from ViewState under the child's
				// UniqueID.
				if(text==null)
				{
					myText.Text=(string)ViewState[myText.UniqueID];
					text=(string)ViewState[myText.UniqueID];
				}
				else
					myText.Text=text;

				myText.Width=this.Width;
			}
			else
			{
				myLabel=new Label();
				Controls.Clear();
				Controls.Add(myLabel);
				if(text==null)
				{
                    // A value posted under the label's UniqueID takes precedence over ViewState.
                    // Whichever is used is written back to ViewState so the next request can find
                    // it.
                    if (HttpContext.Current.Request[myLabel.UniqueID] != null)
                    {
                        myLabel.Text = HttpContext.Current.Request[myLabel.UniqueID];
                        
                    }
                    else
                    {
                        myLabel.Text = (string)ViewState[myLabel.UniqueID];
                    }
                    ViewState[myLabel.UniqueID]=myLabel.Text;
				    text=myLabel.Text;
				}
				else
					myLabel.Text=text;

                // The two assignments leave Width as Unit.Empty once the label branch has run.
                this.Width = Unit.Percentage(100);
                this.Width = Unit.Empty;
				
			}
		}
		#endregion

		protected override void RenderContents(HtmlTextWriter writer)
		{
			// The label text is HTML-encoded only while rendering, so "<b>" is written as
			// "&lt;b&gt;". It is restored in finally so Text and ViewState keep the raw value even
			// if rendering throws.
			if (myLabel != null && Controls.Contains(myLabel))
			{
				string raw = myLabel.Text;
				myLabel.Text = HttpUtility.HtmlEncode(raw);
				try
				{
					base.RenderContents(writer);
				}
				finally
				{
					myLabel.Text = raw;
				}
			}
			else
			{
				base.RenderContents(writer);
			}
		}
		#region IPostBack

		public void RaisePostDataChangedEvent()
		{
		
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// The value is read from the single child's UniqueID. Returning false means the
			// framework never calls RaisePostDataChangedEvent.
			text = postCollection[Controls[0].UniqueID];
			return false;
		}
		#endregion
	}
	public class MyEditLabelDesign:ControlDesigner
	{
		public override string  GetDesignTimeHtml()
		{
			MyEditLabel c=(MyEditLabel)Component;
			string str="";
            // Width.Value is written as pixels whatever the unit type, so 50% would give 50px. An
            // unset width falls back to 80px.
            if(c.Width!=Unit.Empty)
                str = string.Format("<input type=text style=\"width:{0}px\" >", c.Width.Value);
            else
                str = string.Format("<input type=text style=\"width:{0}px\" >", 80);


			return str;
		}
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}
		public override void  UpdateDesignTimeHtml()
		{
			base.UpdateDesignTimeHtml();
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				return base.Verbs;
			}
		}
	}
	#endregion

	#region MyPanel
	[ToolboxData("<{0}:MyPanel runat=server></{0}:MyPanel>")]
	[DefaultProperty("Text")]
	public class MyPanel:Panel,INamingContainer
	{
		private string text;

		[ Bindable(true),Category("Appearance"),DefaultValue("")]
		public string Text
		{
			get
			{
				return text;
			
			}
			set
			{
				text=value;
			}
		}
		protected override void Render(HtmlTextWriter output)
		{
			// Writes no panel tag and no child controls, only the encoded Text.
			output.Write(HttpUtility.HtmlEncode(Text));
		}
	}
	#endregion
    #region 界面管理
    public partial class WebEdit
    {
        #region 属性
        private string m_name;
        public string Name
        {
            get { return m_name; }
        }
        private XmlTextReader m_reader;
        private GroupItem[] m_GroupItems;
        public GroupItem[] GroupItems
        {
            get { return m_GroupItems; }
            set { m_GroupItems = value; }
        }
        #endregion
        #region Constructor
        public WebEdit(string name, string ConfigXMLPath)
        {
            m_name = name;
            m_reader = new XmlTextReader(ConfigXMLPath);
            // Whitespace nodes are skipped, and a null resolver stops external DTDs and entities
            // from being fetched.
            m_reader.WhitespaceHandling = WhitespaceHandling.None;
            m_reader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(m_reader);

                // If the top element is not named "root", SelectSingleNode returns null and that
                // null is passed on.
                XmlNode root = doc.SelectSingleNode("root");
                BindGroup(root); 
            }
            catch
            {
                // Rethrows unchanged. The finally block closes the reader on both success and
                // failure.
                throw;
            }
            finally
            {
                m_reader.Close();
            }

        }
        #endregion
    }
    #endregion
    #region 定义一些类

    // 保存配置文件中的一个GROUP元素
    public class GroupItem
    {
        public string Name;
        public string GroupType;
        public EditItem[] EditItems;
        public int columnNum;
    }
    // 这个类保存配置文件中的一个信息元素（如Edit/List/Check )
    public class EditItem
    {
        public string Name;
        public string ItemType;
        /// <summary>
        /// Defaults to a single-line field unless set to true.
        /// </summary>
        public bool MultiRow = false;
        public string AddText;
        public string ColumnName;
        public int width;
        public int height;
        
        public SelectItem[] SelectItems;

    }
    public class SelectItem
    {
        public string Name;
        public string valuestr;
    }
    #endregion

}
