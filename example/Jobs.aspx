<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Import Namespace="System.Collections.Specialized" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Data.SqlClient" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Ralrotix.Utility" %>
<%@ Import Namespace="Ralrotix.Utility.DistrictSelect" %>
<%@ Import Namespace="Ralrotix.Utility.Files" %>
<%@ Import Namespace="Ralrotix.Utility.Net" %>
<%@ Import Namespace="Ralrotix.Utility.Web" %>
<script runat="server">
    // Calls the web-bound job named by ?job= with the request's own parameters.
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.ContentType = "text/plain";
        switch (Request["job"])
        {
            case "district":
                if (Request["id"] != null) Response.Write(DistrictInfoXML.getAddressInfo(Request["id"]) + "\n");
                if (Request["name"] != null) Response.Write(DistrictInfoXML.getAddressID(Request["name"]) + "\n");
                if (Request["district"] != null) Response.Write(DistrictInfoXML.getAddressInfoByDistrictName(Request["district"]) + "|" + DistrictInfoXML.getAddressIDByDistrictName(Request["district"]) + "\n");
                if (Request["province"] != null)
                {
                    var cities = DistrictInfoXML.getCityList(int.Parse(Request["province"]));
                    // The second call returns the list the first one left in HttpRuntime.Cache.
                    Response.Write(string.Join(",", cities.Select(c => c.Name + ":" + c.ZipCode)) + "|" + ReferenceEquals(cities, DistrictInfoXML.getCityList(int.Parse(Request["province"]))) + "\n");
                }
                if (Request["township"] != null) Response.Write(DistrictInfoXML.getTownship(Request["township"]).TownshipID + "\n");
                break;
            case "download":
                FileOperation.FlieDownload(Request["content"], Request["type"], Request["contentType"]);
                break;
            case "xml":
                FileOperation.FlieXmlOpen(Request["content"]);
                break;
            case "txt":
            case "csv":
                var table = new DataTable();
                table.Columns.Add("Name");
                table.Columns.Add("Note");
                table.Columns.Add("Time", typeof(DateTime));
                var names = Request.Form.GetValues("name") ?? new string[0];
                for (int i = 0; i < names.Length; i++)
                {
                    table.Rows.Add(names[i], Request.Form.GetValues("note")[i], DateTime.Parse(Request.Form.GetValues("time")[i]));
                }
                if (Request["job"] == "txt") FileOperation.DataTableToTXT(table, Request["sTime"] == "true");
                else if (Request["sTime"] == null) FileOperation.DataTableToCSV(table);
                else FileOperation.DataTableToCSV(table, Request["sTime"] == "true");
                break;
            case "rar":
                FileOperation.RarunZipFile(Request["file"], Request["dir"]);
                Response.Write("extracted\n");
                break;
            case "online":
                Session["seen"] = DateTime.Now;
                Response.Write(Global.htUser.Count);
                break;
            case "abandon":
                Session.Abandon();
                break;
            case "error":
                throw new InvalidOperationException(Request["message"]);
            case "ip":
                Response.Write(IP.getUserIP());
                break;
            case "post":
                var fields = new NameValueCollection(Request.QueryString);
                fields.Remove("job");
                fields.Remove("action");
                PageOperation.PagePost(Request["action"], fields);
                break;
            case "sql":
                Ralrotix.Utility.Test.SQL.outPut(new StringBuilder(Request["sql"]), new SqlParameter(Request["name"], Request["value"]));
                break;
            case "image":
                UserLogin.CreateImage(Request["code"]);
                break;
        }
    }
</script>