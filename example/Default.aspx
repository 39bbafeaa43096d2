<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <p>This content page renders inside Site.master. Jobs.aspx?job=... calls the library.</p>
</asp:Content>
