/*
 * Writes a command's text and each parameter as name:type:value lines to the current HTTP
 * response, then ends the response so output stops there.
 */
using System.Text;
using System.Web;
using System.Data.SqlClient;

namespace Ralrotix.Utility.Test
{
    public static class SQL
    {
        public static void outPut(StringBuilder commandText, params SqlParameter[] commandParameters)
        {
            HttpContext.Current.Response.Write(commandText.ToString() + "<br />");
            // With a null parameter array only the command text is written.
            if (commandParameters != null)
            {
                foreach (SqlParameter parameter in commandParameters)
                {
                    HttpContext.Current.Response.Write(parameter.ParameterName + ":");
                    HttpContext.Current.Response.Write(parameter.DbType + ":");
                    HttpContext.Current.Response.Write(parameter.SqlValue + "<br />");
                }
            }
            HttpContext.Current.Response.End();
        }
    }
}
