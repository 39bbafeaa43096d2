using Ralrotix.Utility.DistrictSelect;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    public class DistrictInfoTests
    {
        [Fact]
        public void AddressInfoFromIDs()
        {
            Assert.Equal("广东省广州市白云区", DistrictInfo.getAddressInfo("44|4401|440111"));
        }
    }
}
