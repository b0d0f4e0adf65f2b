<%@ Page language="c#" Inherits="CodeDuel.TestGame" AutoEventWireup="false" %>
<html>
	<body>
		<form id="TestGame" method="post" runat="server">
			<asp:Button id="buttonStartTestGame" runat="server" Text="Start test game"></asp:Button>
		</form>
	</body>
</html>
