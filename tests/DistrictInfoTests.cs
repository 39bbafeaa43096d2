/*
 * Tests DistrictInfo, which answers lookups on five levels (regional, province, city, district and
 * township) from embedded XML, with no database. Address IDs and names are passed as three
 * '|'-separated parts: province, city and district. The counts and lists below depend on the small
 * fixed data set: two regionals, three provinces, four cities, six districts and three townships.
 * A lookup that finds nothing gives a default entity or an empty list, not null.
 */
using System.Linq;
using Ralrotix.Utility.DistrictSelect;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    public class DistrictInfoTests
    {
        [Fact]
        public void AddressInfoAndIDsFromIDsNamesAndDistrict()
        {
            // The three IDs map to names that are joined with no separator.
            Assert.Equal("广东省广州市白云区", DistrictInfo.getAddressInfo("44|4401|440111"));
            // For a municipality, the province and city have the same name, and it appears twice.
            Assert.Equal("北京市北京市东城区", DistrictInfo.getAddressInfo("11|1101|110101"));
            // A district name alone is enough: its city and province are found by going up through
            // the parent IDs.
            Assert.Equal("广东省广州市白云区", DistrictInfo.getAddressInfoByDistrictName("白云区"));
            Assert.Equal("北京市北京市东城区", DistrictInfo.getAddressInfoByDistrictID(110101));
            // The reverse lookup maps three names to three IDs joined with '|'.
            Assert.Equal("44|4401|440111", DistrictInfo.getAddressID("广东省|广州市|白云区"));
            Assert.Equal("44|4403|440304", DistrictInfo.getAddressIDByDistrictName("福田区"));
            Assert.Equal("11|1101|110102", DistrictInfo.getAddressIDByDistrictID(110102));
        }

        [Fact]
        public void ListsAndLookupsOfAllFiveLevels()
        {
            Assert.Equal(new[] { "华北", "华南" }, DistrictInfo.getRegionalList().Select(r => r.Name));
            Assert.Equal(2, DistrictInfo.getRegional("华南").RegionalID);
            Assert.Equal("华北", DistrictInfo.getRegional(1).Name);

            Assert.Equal(3, DistrictInfo.getProvinceList().Count);
            // The overload with an argument returns only the children of that regional ID.
            Assert.Equal(new[] { 11, 12 }, DistrictInfo.getProvinceList(1).Select(p => p.ProvinceID));
            var province = DistrictInfo.getProvince(44);
            // PY and RegionalID come from the province's own record.
            Assert.Equal(new object[] { "广东省", "GD", 2 }, new object[] { province.Name, province.PY, province.RegionalID });
            Assert.Equal(12, DistrictInfo.getProvince("天津市").ProvinceID);

            Assert.Equal(4, DistrictInfo.getCityList().Count);
            Assert.Equal(new[] { "广州市", "深圳市" }, DistrictInfo.getCityList(44).Select(c => c.Name));
            var city = DistrictInfo.getCity(4403);
            // ZipCode is held as a string.
            Assert.Equal(new object[] { "深圳市", "SZ", 44, "518000" }, new object[] { city.Name, city.PY, city.ProvinceID, city.ZipCode });
            Assert.Equal(1201, DistrictInfo.getCity("天津市").CityID);

            Assert.Equal(6, DistrictInfo.getDistrictList().Count);
            Assert.Equal(new[] { 440104, 440111 }, DistrictInfo.getDistrictList(4401).Select(d => d.DistrictID));
            var district = DistrictInfo.getDistrict(120101);
            Assert.Equal(new object[] { "和平区", "HP", 1201 }, new object[] { district.Name, district.PY, district.CityID });
            Assert.Equal(110102, DistrictInfo.getDistrict("西城区").DistrictID);

            Assert.Equal(3, DistrictInfo.getTownshipList().Count);
            Assert.Equal(new[] { "东华门街道", "景山街道" }, DistrictInfo.getTownshipList(110101).Select(t => t.Name));
            var township = DistrictInfo.getTownship(440111002);
            Assert.Equal(new object[] { "三元里街道", "SYLJD", 440111 }, new object[] { township.Name, township.PY, township.DistrictID });
            Assert.Equal(110101002, DistrictInfo.getTownship("景山街道").TownshipID);
        }

        [Fact]
        public void MissesGiveDefaultEntitiesAndEmptyLists()
        {
            // A missing ID gives a default-constructed entity, with ID 0 and a null Name.
            Assert.Equal(0, DistrictInfo.getRegional(9).RegionalID);
            Assert.Null(DistrictInfo.getProvince(99).Name);
            Assert.Null(DistrictInfo.getCity("无此市").Name);
            Assert.Equal(0, DistrictInfo.getDistrict("无此区").DistrictID);
            Assert.Equal(0, DistrictInfo.getTownship(1).TownshipID);
            // A parent with no children gives an empty list.
            Assert.Empty(DistrictInfo.getCityList(99));
            // Each part is looked up on its own, so an unknown province becomes 0 while the city
            // and district still resolve.
            Assert.Equal("0|4401|440111", DistrictInfo.getAddressID("无此省|广州市|白云区"));
            // When the district is unknown, there is no chain to build, and the result is empty.
            Assert.Equal(string.Empty, DistrictInfo.getAddressInfoByDistrictName("无此区"));
            Assert.Equal(string.Empty, DistrictInfo.getAddressInfoByDistrictID(990101));
        }

        [Fact]
        public void WrongNumberOfPartsGivesEmptyString()
        {
            // Exactly three parts are needed: two or four give an empty string.
            Assert.Equal(string.Empty, DistrictInfo.getAddressInfo("44|4401"));
            Assert.Equal(string.Empty, DistrictInfo.getAddressID("广东省|广州市|白云区|三元里街道"));
        }
    }
}
