/*
 * Looks up regional, province, city, district and township records kept as XML text in the
 * DistrictSelect.Regionals, Provinces, Cities, Districts and Townships strings. It also converts
 * between an "id|id|id" address key and the joined province, city and district names. Every call
 * parses its source string from the beginning with a new XmlTextReader and keeps no cache.
 * Single-item lookups stop at the first matching element, and list lookups read to the end. Child
 * elements link to their parent level through attributes: RID on provinces, PID on cities, CID on
 * districts and DID on townships.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Ralrotix.Utility.DistrictSelect.Entity;

namespace Ralrotix.Utility.DistrictSelect
{
    public static class DistrictInfo
    {
        /// <param name="AddressID">1000|2000|3000</param>
        public static string getAddressInfo(string AddressID)
        {
            // Splitting "1000|2000|3000" gives three ids. Any other number of parts, such as
            // "1000|2000", makes the method return an empty string.
            string[] tmp = AddressID.Split('|');
            if (tmp.Length == 3)
            {
                // Each part goes through int.Parse, which throws FormatException on non-numeric
                // text. Each level is looked up on its own, and the three names are joined with no
                // separator between them.
                return getProvince(int.Parse(tmp[0])).Name + getCity(int.Parse(tmp[1])).Name + getDistrict(int.Parse(tmp[2])).Name;
            }
            return string.Empty;
        }
        public static string getAddressInfoByDistrictName(string DistrictName)
        {
            // Climbs the levels from the district name. Its CityID finds the city, and that city's
            // ProvinceID finds the province.
            District district = getDistrict(DistrictName);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            // Produces the same province + city + district concatenation as getAddressInfo.
            return province.Name + city.Name + district.Name;
        }
        public static string getAddressInfoByDistrictID(int DistrictID)
        {
            // Follows the same upward walk as getAddressInfoByDistrictName but starts from a
            // numeric district id.
            District district = getDistrict(DistrictID);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            return province.Name + city.Name + district.Name;
        }
        /// <param name="AddressInfo">广东省|广州市|白云区</param>
        public static string getAddressID(string AddressInfo)
        {
            // Does the reverse of getAddressInfo: each of the three names becomes its id, and the
            // ids are joined again with '|'.
            string[] tmp = AddressInfo.Split('|');
            if (tmp.Length == 3)
            {
                // City and district names are searched across the whole data set, not only inside
                // the matched province. The first element in document order with that name
                // therefore supplies the id.
                return getProvince(tmp[0]).ProvinceID.ToString() + "|" + getCity(tmp[1]).CityID.ToString() + "|" + getDistrict(tmp[2]).DistrictID.ToString();
            }
            return string.Empty;
        }
        public static string getAddressIDByDistrictName(string DistrictName)
        {
            District district = getDistrict(DistrictName);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            // Builds its output in the same "province|city|district" id format that getAddressInfo
            // accepts, so the result can be passed back to it.
            return province.ProvinceID.ToString() + "|" + city.CityID.ToString() + "|" + district.DistrictID.ToString();
        }
        public static string getAddressIDByDistrictID(int DistrictID)
        {
            District district = getDistrict(DistrictID);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            return province.ProvinceID.ToString() + "|" + city.CityID.ToString() + "|" + district.DistrictID.ToString();
        }
        #region IList<District> List;

        /// <summary>
        /// 获取Xml大区数据.
        /// </summary>
        /// <returns>返回一个地区列表对象.</returns>
        public static IList<Regional> getRegionalList()
        {
            // The regional XML is re-read from the start on every call.
            StringReader rdr = new StringReader(DistrictSelect.Regionals);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Regional> Regionals = new List<Regional>();
            while (myReader.Read())
            {
                // Only elements named Regional that carry attributes are kept, so the reader skips
                // end tags and other nodes such as whitespace.
                if (myReader.Name.Equals("Regional") && myReader.HasAttributes)
                {
                    // The ID attribute must parse as an int, otherwise the whole call throws.
                    Regionals.Add(new Regional { RegionalID = int.Parse(myReader["ID"]), Name = myReader["RegionalName"] });
                }
            }
            return Regionals;
        }
        public static Regional getRegional(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Regionals);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // Compares the attribute text with ID.ToString(), so an attribute written as "007"
                // does not match 7.
                if (myReader.Name.Equals("Regional") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Regional { RegionalID = int.Parse(myReader["ID"]), Name = myReader["RegionalName"] };
                }
            }
            // When nothing matches, it returns a new Regional with RegionalID 0 and a null Name.
            return new Regional();
        }
        public static Regional getRegional(string RegionalName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Regionals);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // The name must match exactly, using a case-sensitive ordinal comparison, and the
                // first match in document order wins.
                if (myReader.Name.Equals("Regional") && myReader.HasAttributes && myReader["RegionalName"].Equals(RegionalName))
                {
                    return new Regional { RegionalID = int.Parse(myReader["ID"]), Name = myReader["RegionalName"] };
                }
            }
            return new Regional();
        }
        #region Province;

        /// <summary>
        /// 获取Xml省份数据.
        /// </summary>
        /// <returns>返回一个省份列表对象.</returns>
        public static IList<Province> getProvinceList()
        {

            // Uses the same read-and-filter pattern as the regionals, applied to the province XML.
            // RID ties each province to a regional.
            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Province> Provinces = new List<Province>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Province") && myReader.HasAttributes)
                {
                    // A missing ID or RID attribute gives int.Parse a null argument, which throws.
                    // PY is copied as text without any change.
                    Provinces.Add(new Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) });
                }
            }
            return Provinces;
        }

        public static IList<Province> getProvinceList(int RegionalID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Province> Provinces = new List<Province>();
            while (myReader.Read())
            {
                // Filters on the raw RID text, so RegionalID 5 matches only the attribute value
                // "5".
                if (myReader.Name.Equals("Province") && myReader.HasAttributes && myReader["RID"].Equals(RegionalID.ToString()))
                {
                    Provinces.Add(new Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) });
                }
            }
            return Provinces;
        }

        public static Province getProvince(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // The XmlReader indexer returns null for a missing attribute, and calling Equals
                // on that null throws NullReferenceException.
                if (myReader.Name.Equals("Province") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) };
                }
            }
            // On a miss, returns a new Province whose fields this code does not set.
            return new Province();
        }

        public static Province getProvince(string ProvinceName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // Matches names exactly, so the caller must pass the full stored name.
                if (myReader.Name.Equals("Province") && myReader.HasAttributes && myReader["ProvinceName"].Equals(ProvinceName))
                {
                    return new Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) };
                }
            }
            return new Province();
        }
        #endregion
        #region City
        /// <summary>
        /// 获取本Xml城市数据.
        /// </summary>
        /// <returns>返回一个城市列表对象.</returns>
        public static IList<City> getCityList()
        {
            // Reads the city XML. PID links a city to its province, and ZipCode is copied as text.
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<City> Citys = new List<City>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("City") && myReader.HasAttributes)
                {

                    Citys.Add(new City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] });
                }
            }
            return Citys;
        }

        public static IList<City> getCityList(int ProvinceID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<City> Citys = new List<City>();
            while (myReader.Read())
            {
                // Keeps only cities whose PID text equals ProvinceID.ToString().
                if (myReader.Name.Equals("City") && myReader.HasAttributes && myReader["PID"].Equals(ProvinceID.ToString()))
                {

                    Citys.Add(new City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] });
                }
            }
            return Citys;
        }

        public static City getCity(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // Looks up a city by the text form of its id; the first match returns at once.
                if (myReader.Name.Equals("City") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] };
                }
            }
            // On a miss, returns a new City that this code leaves unfilled. Address helpers that
            // chain through it then use whatever ProvinceID that object holds.
            return new City();
        }

        public static City getCity(string CityName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // Matches the city name exactly and case-sensitively.
                if (myReader.Name.Equals("City") && myReader.HasAttributes && myReader["CityName"].Equals(CityName))
                {
                    return new City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] };
                }
            }
            return new City();
        }
        #endregion
        #region District
        /// <summary>
        /// 获取本Xml区域数据.
        /// </summary>
        /// <returns>返回一个区域列表对象.</returns>
        public static IList<District> getDistrictList()
        {
            // Reads the district XML, in which CID links each district to its city.
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<District> Districts = new List<District>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("District") && myReader.HasAttributes)
                {
                    Districts.Add(new District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) });
                }
            }
            return Districts;
        }

        public static IList<District> getDistrictList(int CityID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<District> Districts = new List<District>();
            while (myReader.Read())
            {
                // Keeps only districts whose CID text equals CityID.ToString().
                if (myReader.Name.Equals("District") && myReader.HasAttributes && myReader["CID"].Equals(CityID.ToString()))
                {
                    Districts.Add(new District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) });
                }
            }
            return Districts;
        }

        public static District getDistrict(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // Looks up a district by the text form of its id; the first match returns.
                if (myReader.Name.Equals("District") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) };
                }
            }
            // On a miss, returns a new District. Its CityID is passed on unchanged by the address
            // helpers that call this.
            return new District();
        }

        public static District getDistrict(string DistrictName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // This is the entry point for the by-name address helpers, and its first exact
                // match decides the whole address.
                if (myReader.Name.Equals("District") && myReader.HasAttributes && myReader["DistrictName"].Equals(DistrictName))
                {
                    return new District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) };
                }
            }
            return new District();
        }
        #endregion
        #region Township
        /// <summary>
        /// 获取本Xml城镇数据.
        /// </summary>
        /// <returns>返回一个城镇列表对象.</returns>
        public static IList<Township> getTownshipList()
        {
            // Reads the township XML, where DID links each township to its district. None of the
            // address helpers above reach this level.
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Township> Townships = new List<Township>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Township") && myReader.HasAttributes)
                {
                    Townships.Add(new Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) });
                }
            }
            return Townships;
        }

        public static IList<Township> getTownshipList(int DistrictID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Township> Townships = new List<Township>();
            while (myReader.Read())
            {
                // Keeps only townships whose DID text equals DistrictID.ToString().
                if (myReader.Name.Equals("Township") && myReader.HasAttributes && myReader["DID"].Equals(DistrictID.ToString()))
                {

                    Townships.Add(new Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) });
                }
            }
            return Townships;
        }

        public static Township getTownship(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // Looks up a township by the text form of its id; the first match returns.
                if (myReader.Name.Equals("Township") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) };
                }
            }
            return new Township();
        }

        public static Township getTownship(string TownshipName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // Matches the township name exactly. On a miss, a new Township is returned.
                if (myReader.Name.Equals("Township") && myReader.HasAttributes && myReader["TownshipName"].Equals(TownshipName))
                {
                    return new Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) };
                }
            }
            return new Township();
        }
        #endregion
        #endregion
    }
}
