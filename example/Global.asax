<%@ Application Language="C#" Inherits="Ralrotix.Utility.Global" %>
