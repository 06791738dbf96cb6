// Stand-in for BrandInfoManaged, the maker's branding library: the product name only.
namespace BrandInfoManaged
{
    public static class Resource1
    {
        public static string ProductName
        {
            get { return "Fabrikam Systems"; }
        }
    }
}
