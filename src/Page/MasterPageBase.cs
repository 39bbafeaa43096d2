/*
 * Base master page class whose OnInit only passes the event on to the ASP.NET base implementation.
 */
using System;
using System.Web.UI;
using Microsoft.ApplicationBlocks.Data;

namespace Ralrotix.Utility.Page
{
    public class MasterPageBase : System.Web.UI.MasterPage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
    }
}
