<%@ Page Language="c#" Inherits="WebApplication1.TestOWCChart" AutoEventWireup="false" %>
<html>
<head><title>TestOWCChart</title></head>
<body>
	<form id="Form1" method="post" runat="server">
		<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
			<asp:ListItem Value="Column" Selected="True">Column</asp:ListItem>
			<asp:ListItem Value="Pie">Pie</asp:ListItem>
		</asp:RadioButtonList>
		<asp:Image id="Image1" runat="server"></asp:Image>
	</form>
</body>
</html>
