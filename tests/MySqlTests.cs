/*
 * Tests DistrictInfoMySql and MySQLPlus against a live database that the App.config connection
 * strings name. The district data matches the XML set, but the results differ from DistrictInfo in
 * places. Some misses give null instead of a default entity, and one ID lookup does not repeat a
 * municipality's name. The MySQLPlus test creates and fills its own table, so its statements must
 * run in order. The last test loads a second application domain with its own config file, to show
 * how the default connection string name is chosen.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using Ralrotix.Utility.DistrictSelect;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    /// <summary>
    /// Runs against the MariaDB that scripts/mariadb.sh starts (tests/App.config).
    /// </summary>
    public class MySqlTests
    {
        [Fact]
        public void DistrictAddressInfoAndIDs()
        {
            // Unlike the XML version, this form gives "北京市东城区": the city name that matches the
            // province is not repeated.
            Assert.Equal("北京市东城区", DistrictInfoMySql.getAddressInfo("11|1101|110101"));
            Assert.Equal("广东省广州市白云区", DistrictInfoMySql.getAddressInfo("44|4401|440111"));
            Assert.Equal("广东省广州市白云区", DistrictInfoMySql.getAddressInfoByDistrictName("白云区"));
            // The lookup by district ID does repeat it, as the XML version does.
            Assert.Equal("北京市北京市东城区", DistrictInfoMySql.getAddressInfoByDistrictID(110101));
            Assert.Equal("44|4401|440111", DistrictInfoMySql.getAddressID("广东省|广州市|白云区"));
            Assert.Equal("11|1101|110102", DistrictInfoMySql.getAddressIDByDistrictID(110102));
            // Turning names into IDs and IDs back into names ends where it began.
            Assert.Equal("广东省深圳市福田区", DistrictInfoMySql.getAddressInfo(DistrictInfoMySql.getAddressIDByDistrictName("福田区")));
        }

        [Fact]
        public void DistrictListsAndLookupsOfAllFiveLevels()
        {
            Assert.Equal(new[] { "华北", "华南" }, DistrictInfoMySql.getRegionalList().Select(r => r.Name));
            Assert.Equal("华南", DistrictInfoMySql.getRegional(2).Name);
            Assert.Equal(1, DistrictInfoMySql.getRegional("华北").RegionalID);

            Assert.Equal(3, DistrictInfoMySql.getProvinceList().Count);
            Assert.Equal(new[] { 11, 12 }, DistrictInfoMySql.getProvinceList(1).Select(p => p.ProvinceID));
            var province = DistrictInfoMySql.getProvince(44);
            Assert.Equal(new object[] { "广东省", "GD", 2 }, new object[] { province.Name, province.PY, province.RegionalID });
            Assert.Equal(12, DistrictInfoMySql.getProvince("天津市").ProvinceID);

            Assert.Equal(4, DistrictInfoMySql.getCityList().Count);
            Assert.Equal(new[] { "广州市", "深圳市" }, DistrictInfoMySql.getCityList(44).Select(c => c.Name));
            var city = DistrictInfoMySql.getCity(4403);
            Assert.Equal(new object[] { "深圳市", "SZ", 44, "518000" }, new object[] { city.Name, city.PY, city.ProvinceID, city.ZipCode });
            Assert.Equal(1201, DistrictInfoMySql.getCity("天津市").CityID);

            Assert.Equal(6, DistrictInfoMySql.getDistrictList().Count);
            Assert.Equal(new[] { 440104, 440111 }, DistrictInfoMySql.getDistrictList(4401).Select(d => d.DistrictID));
            var district = DistrictInfoMySql.getDistrict(120101);
            // PY is not compared for districts here.
            Assert.Equal(new object[] { "和平区", 1201 }, new object[] { district.Name, district.CityID });
            Assert.Equal(110102, DistrictInfoMySql.getDistrict("西城区").DistrictID);

            Assert.Equal(3, DistrictInfoMySql.getTownshipList().Count);
            Assert.Equal(new[] { "东华门街道", "景山街道" }, DistrictInfoMySql.getTownshipList(110101).Select(t => t.Name));
            Assert.Equal(440111, DistrictInfoMySql.getTownship(440111002).DistrictID);
            Assert.Equal(110101002, DistrictInfoMySql.getTownship("景山街道").TownshipID);
        }

        [Fact]
        public void DistrictZeroUnknownAndWrongParts()
        {
            // ID 0 gives a default entity, with a null Name and IDs of 0.
            Assert.Null(DistrictInfoMySql.getProvince(0).Name);
            Assert.Equal(0, DistrictInfoMySql.getCity(0).CityID);
            Assert.Equal(0, DistrictInfoMySql.getTownship(0).TownshipID);
            // An unknown non-zero ID gives null instead of a default entity.
            Assert.Null(DistrictInfoMySql.getCity(9999));
            Assert.Null(DistrictInfoMySql.getDistrict("无此区"));
            // A regional that is not found also gives null.
            Assert.Null(DistrictInfoMySql.getRegional(9));
            // A district with no townships gives an empty list.
            Assert.Empty(DistrictInfoMySql.getTownshipList(120101));
            Assert.Equal(string.Empty, DistrictInfoMySql.getAddressInfo("11|1101"));
            // IDs and names with no row give empty names and IDs of 0.
            Assert.Equal(string.Empty, DistrictInfoMySql.getAddressInfo("99|9901|990101"));
            Assert.Equal(string.Empty, DistrictInfoMySql.getAddressInfoByDistrictName("无此区"));
            Assert.Equal(string.Empty, DistrictInfoMySql.getAddressInfoByDistrictID(990101));
            // Unknown names give 0 for every part.
            Assert.Equal("0|0|0", DistrictInfoMySql.getAddressID("无此省|无此市|无此区"));
            Assert.Equal("0|0|0", DistrictInfoMySql.getAddressIDByDistrictName("无此区"));
            Assert.Equal("0|0|0", DistrictInfoMySql.getAddressIDByDistrictID(990101));
            // A single part is not enough, and the result is empty.
            Assert.Equal(string.Empty, DistrictInfoMySql.getAddressID("广东省"));
        }

        [Fact]
        public void MySQLPlusRunsStatementsWithAndWithoutParameters()
        {
            // The table is dropped and created again so each run starts empty, with IDs counting
            // from 1.
            MySQLPlus.ExecuteNonQuery(new StringBuilder("DROP TABLE IF EXISTS mysqlplus_test"));
            MySQLPlus.ExecuteNonQuery(new StringBuilder("CREATE TABLE mysqlplus_test (ID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(32))"));
            // The return value is the number of rows affected: 2 for a two-row insert.
            Assert.Equal(2, MySQLPlus.ExecuteNonQuery(new StringBuilder("INSERT INTO mysqlplus_test (Name) VALUES ('甲'), ('乙')")));
            // Parameters use the "?" prefix in both the SQL and the MySqlParameter name.
            Assert.Equal(1, MySQLPlus.ExecuteNonQuery(new StringBuilder("INSERT INTO mysqlplus_test (Name) VALUES (?Name)"), new MySqlParameter("?Name", "丙")));

            // COUNT(*) is passed through Convert.ToInt64 so the comparison does not depend on the
            // boxed type.
            Assert.Equal(3L, Convert.ToInt64(MySQLPlus.ExecuteScalar(new StringBuilder("SELECT COUNT(*) FROM mysqlplus_test"))));
            Assert.Equal("丙", MySQLPlus.ExecuteScalar(new StringBuilder("SELECT Name FROM mysqlplus_test WHERE ID = ?ID"), new MySqlParameter("?ID", 3)));
            // When no row matches, ExecuteScalar returns null, not DBNull.
            Assert.Null(MySQLPlus.ExecuteScalar(new StringBuilder("SELECT Name FROM mysqlplus_test WHERE ID = ?ID"), new MySqlParameter("?ID", 9)));

            // The using block disposes the reader before the next command runs.
            using (var reader = MySQLPlus.ExecuteReader(new StringBuilder("SELECT Name FROM mysqlplus_test ORDER BY ID")))
            {
                Assert.True(reader.Read());
                Assert.Equal("甲", reader.GetString(0));
            }
            using (var reader = MySQLPlus.ExecuteReader(new StringBuilder("SELECT ID FROM mysqlplus_test WHERE Name = ?Name"), new MySqlParameter("?Name", "乙")))
            {
                Assert.True(reader.Read());
                Assert.Equal(2, reader.GetInt32(0));
                Assert.False(reader.Read());
            }

            var all = MySQLPlus.ExecuteDataTable(new StringBuilder("SELECT ID, Name FROM mysqlplus_test ORDER BY ID"));
            // ORDER BY ID returns the rows in insertion order.
            Assert.Equal(new[] { "甲", "乙", "丙" }, all.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Name"]));
            var some = MySQLPlus.ExecuteDataTable(new StringBuilder("SELECT Name FROM mysqlplus_test WHERE ID > ?ID"), new MySqlParameter("?ID", 1));
            // Only IDs 2 and 3 are greater than 1.
            Assert.Equal(2, some.Rows.Count);
        }

        [Fact]
        public void DefaultConnectionStringNamesAnotherEntry()
        {
            // A config without WEBCast whose appSettings entry names "Other": only that entry can
            // be used. The connection string is cached per application domain, so a new one reads it.
            var config = Path.Combine(Path.GetTempPath(), "mysqlplus-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"DefaultConnectionString\" value=\"Other\"/></appSettings>" +
                "<connectionStrings><add name=\"Other\" connectionString=\"" + ConfigurationManager.ConnectionStrings["WEBCast"].ConnectionString + "\"/></connectionStrings></configuration>");
            // The new domain shares the base directory, so it can load the same assemblies, but it
            // reads the temporary config file.
            var domain = AppDomain.CreateDomain("Other", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = config,
            });
            try
            {
                // DoCallBack runs the lambda in the other domain. The result is passed back with
                // SetData, because the lambda cannot return a value across domains.
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("result", MySQLPlus.ExecuteScalar(new StringBuilder("SELECT Name FROM district_cities WHERE CityID = 4401"))));
                Assert.Equal("广州市", domain.GetData("result"));
            }
            finally
            {
                // The domain is unloaded and the file removed in finally, so a failed assert
                // leaves neither behind.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }
    }
}
