/*
 * Looks up an address hierarchy stored in MySQL tables of regionals, provinces, cities, districts
 * and townships, and turns IDs or names into readable address strings or pipe-joined ID codes.
 * Every query goes through MySQLPlus.ExecuteReader with a SQL StringBuilder and, for filtered
 * queries, one named MySqlParameter. Each reader is disposed by its using block. The class holds
 * no fields, so calls share no state and need no order. Single-row lookups by ID return a new
 * empty model for ID 0 without querying and return null when no row matches. Name lookups have no
 * such shortcut, and list methods return an empty list when no rows match. The address helpers at
 * the top chain these lookups upward through District.CityID and City.ProvinceID, and they replace
 * any null result with an empty model so string building never dereferences null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MySql;
using MySql.Data.MySqlClient;
using Ralrotix.Utility.DistrictSelect.Entity;
using System.Data;
using System.Data.Common;

namespace Ralrotix.Utility.DistrictSelect
{
    /// <summary>
    /// 快速查找城市信息 框架
    /// </summary>
    public static class DistrictInfoMySql
    {
        #region 地址信息 默认 地址  with | 2013.01.13 条件完整性，返回完整值有效  名称 ，编码
        /// <summary>
        /// 通过地址编码获取用户地址  2015.01.02
        /// </summary>
        /// <param name="AddressID">省市区编号 111|112|113</param>
        /// <returns>省市区</returns>
        public static string getAddressInfo(string AddressID)
        {
            // A null AddressID throws here. Splitting "11|1101|110101" gives three parts.
            // "11|1101", or a code with a trailing '|' such as "11|1101|110101|", gives a
            // different count and falls through to the empty result.
            string[] ss = AddressID.Split('|');
            if (ss.Length == 3)
            {
                // Each part must be a whole number, or int.Parse throws. A part of "0" skips the
                // query and yields an empty model, so a code such as "0|0|0" runs no query at all.
                // An ID with no row yields an empty model too, whose null Name adds nothing.
                var p = getProvince(int.Parse(ss[0])) ?? new Province();
                // The three lookups are independent: each ID is looked up in its own table, and
                // the parts are not checked against each other before their names are joined.
                var ci = getCity(int.Parse(ss[1])) ?? new City();
                var d = getDistrict(int.Parse(ss[2])) ?? new District();

                // This is the static string.Equals overload, so two null names count as equal
                // without a NullReferenceException. When the city has the same name as its
                // province, the city name is dropped: province "A", city "A" and district "B"
                // yield "AB" rather than "AAB".
                return p.Name + (string.Equals(p.Name, ci.Name) ? string.Empty : ci.Name) + d.Name;
            }
            // Any part count other than three returns an empty string without touching the
            // database.
            return string.Empty;
        }

        /// <summary>
        /// 通过区名称获取用户省市区
        /// </summary>
        /// <param name="DistrictName">区名称</param>
        /// <returns>省市 区</returns>
        public static string getAddressInfoByDistrictName(string DistrictName)
        {
            // Only the first row the reader returns is used, so if several districts share this
            // name the others are ignored. A name with no row gives an empty model, and whatever
            // CityID that model holds is passed to the next lookup.
            var d = getDistrict(DistrictName) ?? new District();
            // Parents are reached by following stored IDs rather than by separate name lookups, so
            // the city and province are the ones the district row points to.
            var ci = getCity(d.CityID) ?? new City();
            var p = getProvince(ci.ProvinceID) ?? new Province();

            // Unlike getAddressInfo, this keeps the city name even when it equals the province
            // name, so province "A", city "A" and district "B" give "AAB". No separator is placed
            // between the names.
            return p.Name + ci.Name + d.Name;
        }

        /// <summary>
        /// 通过地址ID获取用户省市区
        /// </summary>
        /// <param name="DistrictID">区ID</param>
        /// <returns>省市 区</returns>
        public static string getAddressInfoByDistrictID(int DistrictID)
        {
            // The chain goes district, then CityID, then ProvinceID. An ID of 0 or with no row at
            // any step gives an empty model whose names come from the model's defaults.
            var d = getDistrict(DistrictID) ?? new District();
            var ci = getCity(d.CityID) ?? new City();
            var p = getProvince(ci.ProvinceID) ?? new Province();

            // Same layout as getAddressInfoByDistrictName: three names run together, with no
            // collapsing of a repeated province and city name.
            return p.Name + ci.Name + d.Name;
        }

        /// <summary>
        /// 获取编码 3.5.3 ver.2 2014.04.17
        /// </summary>
        /// <param name="AddressInfo">省市区</param>
        /// <returns>编码</returns>
        public static string getAddressID(string AddressInfo)
        {
            // A null AddressInfo throws here. The three parts are names, not numbers, e.g.
            // "P|C|D", and each one is matched exactly against the Name column of its own table.
            string[] ss = AddressInfo.Split('|');
            if (ss.Length == 3)
            {
                // The IDs are resolved separately, so a city name that exists under another
                // province still yields that city's own ID. For province row 11, city row 1101 and
                // district row 110101 the result is "11|1101|110101". DistrictID becomes text
                // through string concatenation, just like the explicit ToString calls. A name with
                // no row contributes the empty model's ID.
                return (getProvince(ss[0]) ?? new Province()).ProvinceID.ToString() + "|" + (getCity(ss[1]) ?? new City()).CityID.ToString() + "|" + (getDistrict(ss[2]) ?? new District()).DistrictID;
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取编码 2014.04.17
        /// </summary>
        /// <param name="DistrictName">区名称</param>
        /// <returns>编码</returns>
        public static string getAddressIDByDistrictName(string DistrictName)
        {
            // Same upward chain as getAddressInfoByDistrictName, but IDs are emitted instead of
            // names.
            var d = getDistrict(DistrictName) ?? new District();
            var ci = getCity(d.CityID) ?? new City();
            var p = getProvince(ci.ProvinceID) ?? new Province();

            // The IDs are ints joined as "province|city|district", which is the shape
            // getAddressInfo splits and parses, so this output can be fed back into it.
            return p.ProvinceID.ToString() + "|" + ci.CityID.ToString() + "|" + d.DistrictID;
        }

        /// <summary>
        /// 获取编码 2014.04.17
        /// </summary>
        /// <param name="DistrictID">区ID</param>
        /// <returns>编码</returns>
        public static string getAddressIDByDistrictID(int DistrictID)
        {
            // ID 0 yields an empty District from getDistrict without a query, and the chain
            // continues with that model's CityID.
            var d = getDistrict(DistrictID) ?? new District();
            var ci = getCity(d.CityID) ?? new City();
            var p = getProvince(ci.ProvinceID) ?? new Province();

            // Each slot comes from the looked-up row, not from the argument. A DistrictID with no
            // row therefore puts the empty model's ID in the third slot instead of the value
            // passed in.
            return p.ProvinceID.ToString() + "|" + ci.CityID.ToString() + "|" + d.DistrictID;
        }
        #endregion

        #region 宽讯分区表 w();
        /// <summary>
        /// 获取宽讯分区列表 w();
        /// </summary>
        /// <returns>列表</returns>
        public static IList<Regional> getRegionalList()
        {
            // The SQL has no WHERE or ORDER BY, so the list holds every regional row in whatever
            // order MySQL returns it.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT RegionalID,Name FROM district_regionals");

            var Info = new List<Regional>();
            // The using block disposes the reader when the loop ends or throws, so every row must
            // be copied into a model inside it.
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    // NULL columns become 0 for IDs and an empty string for names, because
                    // GetInt32 and GetString would throw on a NULL value.
                    var m = new Regional()
                    {
                        RegionalID= dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name= dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                    };
                    Info.Add(m);
                }
            }
            // When no rows exist this is an empty list, never null.
            return Info;
        }

        /// <summary>
        /// 获取宽讯分区详细信息 by ID w();
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>Model</returns>
        public static Regional getRegional(int ID)
        {
            // ID 0 short-circuits to a new empty Regional with no query. Callers get a non-null
            // model for 0 but null for any other ID that has no row.
            if (ID == 0) return new Regional();
            StringBuilder strSql = new StringBuilder();
            // The ID travels as the named parameter ?RegionalID, which uses the MySQL connector's
            // '?' prefix, rather than being pasted into the SQL text.
            strSql.Append(" SELECT RegionalID,Name FROM district_regionals WHERE RegionalID = ?RegionalID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?RegionalID", MySqlDbType.Int32),
         };
            parameters[0].Value = ID;

            Regional m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                // Only the first row is read. Any further matches are left unread when the reader
                // is disposed.
                if (dr.Read())
                {
                    m = new Regional()
                    {
                        RegionalID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                    };
                }
            }
            // A null return means no row matched.
            return m;
        }

        /// <summary>
        /// 获取宽讯分区详细信息 by RegionalName w();
        /// </summary>
        /// <param name="RegionalName">RegionalName</param>
        /// <returns>Model</returns>
        public static Regional getRegional(string RegionalName)
        {
            // Unlike the ID overload, this has no shortcut for empty input, so every call runs a
            // query.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT RegionalID,Name FROM district_regionals WHERE Name = ?RegionalName");

            MySqlParameter[] parameters = {
            new MySqlParameter("?RegionalName", MySqlDbType.VarChar,32),
         };
            parameters[0].Value = RegionalName;

            Regional m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new Regional()
                    {
                        RegionalID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                    };
                }
            }
            // Returns null when no regional has exactly this name. When several rows share it, the
            // first one read is returned.
            return m;
        }
        #endregion
        #region 宽讯省表 w();
        /// <summary>
        /// 获取宽讯省列表 w();
        /// </summary>
        /// <returns>列表</returns>
        public static IList<Province> getProvinceList()
        {
            StringBuilder strSql = new StringBuilder();
            // RegionalID is the column that getProvinceList(int) filters on. PY is carried through
            // as text.
            strSql.Append(" SELECT ProvinceID,Name,PY,RegionalID FROM district_provinces");

            var Info = new List<Province>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    // Columns are read by position 0 to 3 in the order of the SELECT list, so any
                    // change to that list must change these indexes too.
                    var m = new Province()
                    {
                        ProvinceID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        RegionalID = dr.IsDBNull(3) ? default(int) : dr.GetInt32(3),
                    };
                    Info.Add(m);
                }
            }
            // No rows give an empty list, never null.
            return Info;
        }

        /// <summary>
        /// 获取宽讯省列表 by RegionalID w();
        /// </summary>
        /// <param name="RegionalID">RegionalID</param>
        /// <returns>Model 列表</returns>
        public static IList<Province> getProvinceList(int RegionalID)
        {
            StringBuilder strSql = new StringBuilder();
            // This overload has no zero shortcut: a RegionalID of 0 runs the query like any other
            // value and returns whatever rows store 0.
            strSql.Append(" SELECT ProvinceID,Name,PY,RegionalID FROM district_provinces WHERE RegionalID = ?RegionalID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?RegionalID", MySqlDbType.Int32),
         };
            parameters[0].Value = RegionalID;

            var Info = new List<Province>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                while (dr.Read())
                {
                    var m = new Province()
                    {
                        ProvinceID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        RegionalID = dr.IsDBNull(3) ? default(int) : dr.GetInt32(3),
                    };
                    Info.Add(m);
                }
            }

            // An unmatched RegionalID returns an empty list rather than null.
            return Info;
        }

        /// <summary>
        /// 获取宽讯省详细信息 by ID w();
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>Model</returns>
        public static Province getProvince(int ID)
        {
            // The empty model for 0 is not null, so the ?? fallbacks in the address helpers do not
            // fire for it. Both the zero path and the no-row path still end with an empty
            // Province.
            if (ID == 0) return new Province();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ProvinceID,Name,PY,RegionalID FROM district_provinces WHERE ProvinceID = ?ProvinceID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?ProvinceID", MySqlDbType.Int32),
         };
            parameters[0].Value = ID;

            Province m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    // Mapping matches getProvinceList: NULL IDs become 0 and NULL texts become an
                    // empty string.
                    m = new Province()
                    {
                        ProvinceID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        RegionalID = dr.IsDBNull(3) ? default(int) : dr.GetInt32(3),
                    };
                }
            }
            // Null here means no province has this ID, and the address helpers replace it with an
            // empty model.
            return m;
        }

        /// <summary>
        /// 获取宽讯省详细信息 by ProvinceName w();
        /// </summary>
        /// <param name="ProvinceName">ProvinceName</param>
        /// <returns>Model</returns>
        public static Province getProvince(string ProvinceName)
        {
            StringBuilder strSql = new StringBuilder();
            // getAddressID sends the first part of its input here. A name that matches exactly
            // nothing returns null.
            strSql.Append(" SELECT ProvinceID,Name,PY,RegionalID FROM district_provinces WHERE Name = ?ProvinceName");

            MySqlParameter[] parameters = {
            new MySqlParameter("?ProvinceName", MySqlDbType.VarChar,32),
         };
            parameters[0].Value = ProvinceName;

            Province m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new Province()
                    {
                        ProvinceID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        RegionalID = dr.IsDBNull(3) ? default(int) : dr.GetInt32(3),
                    };
                }
            }
            // With duplicate names, only the first row read is returned.
            return m;
        }
        #endregion

        #region torleria 城市 表 w();
        /// <summary>
        /// 获取城市列表 2013.12.09
        /// </summary>
        /// <returns></returns>
        public static IList<City> getCityList()
        {
            StringBuilder strSql = new StringBuilder();
            // ProvinceID is the column that getCityList(int) filters on, and it is the link the
            // address helpers follow from a city up to its province.
            strSql.Append(" SELECT CityID,Name,PY,ZipCode,ProvinceID FROM district_cities");

            var Info = new List<City>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    // Columns are read by position 0 to 4 in SELECT order: CityID, Name, PY,
                    // ZipCode, ProvinceID. NULLs map to 0 or an empty string.
                    var m = new City()
                    {
                        CityID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        ZipCode = dr.IsDBNull(3) ? string.Empty : dr.GetString(3),
                        ProvinceID = dr.IsDBNull(4) ? default(int) : dr.GetInt32(4),
                    };
                    Info.Add(m);
                }
            }

            // When the table is empty, this is an empty list rather than null.
            return Info;
        }

        /// <summary>
        /// 获取城市列表 2013.12.22
        /// </summary>
        /// <param name="ProvinceID">ProvinceID</param>
        /// <returns></returns>
        public static IList<City> getCityList(int ProvinceID)
        {
            StringBuilder strSql = new StringBuilder();
            // A ProvinceID of 0 is queried like any other value, because only the single-row
            // lookups treat 0 as a special case.
            strSql.Append(" SELECT CityID,Name,PY,ZipCode,ProvinceID FROM district_cities WHERE ProvinceID = ?ProvinceID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?ProvinceID", MySqlDbType.Int32),
        };
            parameters[0].Value = ProvinceID;

            var Info = new List<City>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                while (dr.Read())
                {
                    var m = new City()
                    {
                        CityID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        ZipCode = dr.IsDBNull(3) ? string.Empty : dr.GetString(3),
                        ProvinceID = dr.IsDBNull(4) ? default(int) : dr.GetInt32(4)
                    };
                    Info.Add(m);
                }
            }

            return Info;
        }

        /// <summary>
        /// 获取城市信息 by id w();
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>Model</returns>
        public static City getCity(int ID)
        {
            // The address helpers call this with the CityID of a district, which may come from an
            // empty District. The zero shortcut then answers without a query.
            if (ID == 0) return new City();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT CityID,Name,PY,ZipCode,ProvinceID FROM district_cities WHERE CityID = ?CityID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?CityID", MySqlDbType.Int32),
         };
            parameters[0].Value = ID;

            City m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new City()
                    {
                        CityID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        ZipCode = dr.IsDBNull(3) ? string.Empty : dr.GetString(3),
                        ProvinceID = dr.IsDBNull(4) ? default(int) : dr.GetInt32(4)
                    };
                }
            }
            // Null here means no city has this ID.
            return m;
        }

        /// <summary>
        /// 获取城市信息 by name w();
        /// </summary>
        /// <param name="CityName">CityName</param>
        /// <returns>Model</returns>
        public static City getCity(string CityName)
        {
            StringBuilder strSql = new StringBuilder();
            // getAddressID sends the middle part of its input here, matched exactly against Name.
            strSql.Append(" SELECT CityID,Name,PY,ZipCode,ProvinceID FROM district_cities WHERE Name = ?CityName");

            MySqlParameter[] parameters = {
            new MySqlParameter("?CityName", MySqlDbType.VarChar,32),
         };
            parameters[0].Value = CityName;

            City m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new City()
                    {
                        CityID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        PY = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                        ZipCode = dr.IsDBNull(3) ? string.Empty : dr.GetString(3),
                        ProvinceID = dr.IsDBNull(4) ? default(int) : dr.GetInt32(4)
                    };
                }
            }
            // Returns the first matching row, or null when none match.
            return m;
        }
        #endregion

        #region 宽讯区 覆盖范围 表 w();
        /// <summary>
        /// 获取 宽讯区 列表 2013.12.22
        /// </summary>
        /// <returns>列表</returns>
        public static IList<District> getDistrictList()
        {
            StringBuilder strSql = new StringBuilder();
            // CityID is the column that getDistrictList(int) filters on, and it is the link the
            // address helpers follow from a district up to its city.
            strSql.Append(" SELECT DistrictID,Name,CityID FROM district_districts");

            var i = new List<District>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    var m = new District()
                    {
                        DistrictID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        CityID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                    i.Add(m);
                }
            }

            // The list is named i. It is empty, not null, when the table has no rows.
            return i;
        }

        /// <summary>
        ///  获取 宽讯区 列表 2013.12.22
        /// </summary>
        /// <param name="CityID">CityID</param>
        /// <returns>列表</returns>
        public static IList<District> getDistrictList(int CityID)
        {
            StringBuilder strSql = new StringBuilder();
            // Each filtered list runs one query per call. Nothing is cached between calls.
            strSql.Append(" SELECT DistrictID,Name,CityID FROM district_districts WHERE CityID = ?CityID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?CityID", MySqlDbType.Int32),
        };
            parameters[0].Value = CityID;

            var Info = new List<District>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                while (dr.Read())
                {
                    var m = new District()
                    {
                        DistrictID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        CityID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                    Info.Add(m);
                }
            }

            return Info;
        }


        /// <summary>
        /// 获取宽讯区域信息 by id w();
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>Model</returns>
        public static District getDistrict(int ID)
        {
            // The zero shortcut means getAddressInfoByDistrictID(0) and
            // getAddressIDByDistrictID(0) begin with an empty District and run no district query.
            if (ID == 0) return new District();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DistrictID,Name,CityID FROM district_districts WHERE DistrictID = ?DistrictID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?DistrictID", MySqlDbType.Int32),
         };
            parameters[0].Value = ID;

            District m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new District()
                    {
                        DistrictID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        CityID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                }
            }
            // Null here means no district has this ID, and the helpers replace it with an empty
            // model.
            return m;
        }

        /// <summary>
        /// 获取宽讯区域信息 by name w();
        /// </summary>
        /// <param name="DistrictName">DistrictName</param>
        /// <returns>Model</returns>
        public static District getDistrict(string DistrictName)
        {
            StringBuilder strSql = new StringBuilder();
            // getAddressInfoByDistrictName and getAddressIDByDistrictName start their chains here,
            // so a district name shared by several cities resolves through whichever row MySQL
            // returns first.
            strSql.Append(" SELECT DistrictID,Name,CityID FROM district_districts WHERE Name = ?DistrictName");

            MySqlParameter[] parameters = {
            new MySqlParameter("?DistrictName", MySqlDbType.VarChar,32),
         };
            parameters[0].Value = DistrictName;

            District m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new District()
                    {
                        DistrictID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        CityID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                }
            }

            // Returns null when the name matches no row.
            return m;
        }
        #endregion 

        #region 宽讯镇 覆盖范围 表 w();
        /// <summary>
        ///获取宽讯镇列表 2013.12.22
        /// </summary>
        /// <returns>列表</returns>
        public static IList<Township> getTownshipList()
        {
            StringBuilder strSql = new StringBuilder();
            // Townships link to districts through DistrictID, but no address helper in this class
            // reads them, so they never appear in the composed strings or ID codes.
            strSql.Append(" SELECT TownshipID,Name,DistrictID FROM district_township");

            var i = new List<Township>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    var m = new Township()
                    {
                        TownshipID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        DistrictID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                    // Each row becomes its own Township, and NULL columns map to 0 or an empty
                    // string.
                    i.Add(m);
                }
            }

            // When there are no township rows, this is an empty list rather than null.
            return i;
        }

        /// <summary>
        /// 获取宽讯镇列表 2013.12.22
        /// </summary>
        /// <param name="DistrictID">DistrictID</param>
        /// <returns>列表</returns>
        public static IList<Township> getTownshipList(int DistrictID)
        {
            StringBuilder strSql = new StringBuilder();
            // A DistrictID of 0 runs this query like any other value.
            strSql.Append(" SELECT TownshipID,Name,DistrictID FROM district_township WHERE DistrictID = ?DistrictID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?DistrictID", MySqlDbType.Int32),
        };
            parameters[0].Value = DistrictID;

            var Info = new List<Township>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                while (dr.Read())
                {
                    var m = new Township()
                    {
                        TownshipID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        DistrictID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                    Info.Add(m);
                }
            }

            return Info;
        }

        /// <summary>
        ///获取宽讯镇信息 by id w();
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>Model</returns>
        public static Township getTownship(int ID)
        {
            // As with the other ID lookups, 0 returns a non-null empty model while an unmatched
            // nonzero ID returns null.
            if (ID == 0) return new Township();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT TownshipID,Name,DistrictID FROM district_township WHERE TownshipID = ?TownshipID");

            MySqlParameter[] parameters = {
            new MySqlParameter("?TownshipID", MySqlDbType.Int32),
         };
            parameters[0].Value = ID;

            Township m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new Township()
                    {
                        TownshipID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        DistrictID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                }
            }
            // Null here means no township has this ID.
            return m;
        }

        /// <summary>
        /// 获取宽讯镇信息 by name w();
        /// </summary>
        /// <param name="TownshipName">TownshipName</param>
        /// <returns>Model</returns>
        public static Township getTownship(string TownshipName)
        {
            StringBuilder strSql = new StringBuilder();
            // The name is matched exactly through the VarChar(32) parameter, and every call
            // queries the database.
            strSql.Append(" SELECT TownshipID,Name,DistrictID FROM district_township WHERE Name = ?TownshipName");

            MySqlParameter[] parameters = {
            new MySqlParameter("?TownshipName", MySqlDbType.VarChar,32),
         };
            parameters[0].Value = TownshipName;

            Township m = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    m = new Township()
                    {
                        TownshipID = dr.IsDBNull(0) ? default(int) : dr.GetInt32(0),
                        Name = dr.IsDBNull(1) ? string.Empty : dr.GetString(1),
                        DistrictID = dr.IsDBNull(2) ? default(int) : dr.GetInt32(2)
                    };
                }
            }

            // Returns the first matching row, or null when none match.
            return m;
        }
        #endregion

    }
}
