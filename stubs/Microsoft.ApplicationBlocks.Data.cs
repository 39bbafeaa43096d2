// Stand-in for Microsoft.ApplicationBlocks.Data (the SqlHelper data access block), which no
// registry serves. MasterPageBase.cs names the namespace in a using; nothing of it is called.
namespace Microsoft.ApplicationBlocks.Data
{
    public sealed class SqlHelper
    {
    }
}
