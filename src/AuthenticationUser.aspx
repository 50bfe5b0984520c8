<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AuthenticationUser.aspx.cs" Inherits="ProjectApplication_AuthenticationUser" %>
<html>
<head runat="server"><title>微认证</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblUserInfo" runat="server" /><br />
        真实姓名：<asp:TextBox ID="txtRealName" runat="server" /><br />
        身份证号：<asp:TextBox ID="txtIDNumber" runat="server" /><br />
        地址：<asp:TextBox ID="txtAddr" runat="server" /><br />
        电话：<asp:TextBox ID="txtPhone" runat="server" /><br />
        QQ：<asp:TextBox ID="txtQQ" runat="server" /><br />
        MSN：<asp:TextBox ID="txtMSN" runat="server" /><br />
        备注：<asp:TextBox ID="txtMemo" runat="server" TextMode="MultiLine" /><br />
        最后更新人：<asp:Label ID="lblLastUpdatedBy" runat="server" /><br />
        <asp:Button ID="btnAuthentication" runat="server" Text="认证通过" OnClick="btnAuthentication_Click" />
        <asp:Label ID="lblErrorMessage" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
