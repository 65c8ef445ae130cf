<%@ Page Language="c#" Inherits="WebApplication1.TestEditItem" AutoEventWireup="false" %>
<%@ Register TagPrefix="ix" Namespace="Ixbelia.WebControls" Assembly="Ixbelia.WebControls" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>TestEditItem</title></head>
<body>
	<form id="Form1" method="post" runat="server">
		<ix:MyEditItem id="MyEditItem1" runat="server"></ix:MyEditItem>
		<asp:DataGrid id="DataGrid1" runat="server"></asp:DataGrid>
		<ix:MyPanel id="MyPanel1" runat="server"></ix:MyPanel>
		<p>
			<ix:MyEditLabel id="MyEditLabel1" runat="server" Width="300"></ix:MyEditLabel>
			<asp:Button id="Button1" runat="server" Text="Send"></asp:Button>
		</p>
		<p><ix:MyEditLabel id="MyEditLabel2" runat="server" Text="<b>MyEditLabel</b> & label mode"></ix:MyEditLabel></p>
	</form>
</body>
</html>
