using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Ralrotix.Utility.DistrictSelect.Entity;

namespace Ralrotix.Utility.DistrictSelect
{
    /// <summary>
    /// All lookups re-read the embedded XML text in DistrictSelect on every call and scan it from
    /// the top. Nothing is cached. A lookup that finds nothing returns a newly built default
    /// entity, never null.
    /// </summary>
    public static class DistrictInfo
    {
        /// <param name="AddressID">1000|2000|3000</param>
        public static string getAddressInfo(string AddressID)
        {
            // The input must have exactly three '|'-separated parts, for example "1000|2000|3000".
            // Any other count returns an empty string. int.Parse throws on a part that is not
            // numeric.
            string[] tmp = AddressID.Split('|');
            if (tmp.Length == 3)
            {
                // The three names are joined with no separator, for example 广东省 + 广州市 + 白云区 gives
                // "广东省广州市白云区". Each part is looked up on its own, so the IDs are not checked to
                // belong to one another.
                return getProvince(int.Parse(tmp[0])).Name + getCity(int.Parse(tmp[1])).Name + getDistrict(int.Parse(tmp[2])).Name;
            }
            return string.Empty;
        }
        public static string getAddressInfoByDistrictName(string DistrictName)
        {
            // This walks up from the district to its city by CityID, then to the province by
            // ProvinceID. The name match is exact and case-sensitive, and the first match in
            // document order wins, so a district name shared by several cities resolves to the
            // first one.
            District district = getDistrict(DistrictName);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            return province.Name + city.Name + district.Name;
        }
        public static string getAddressInfoByDistrictID(int DistrictID)
        {
            // Same walk up as the name overload, but it starts from the district ID.
            District district = getDistrict(DistrictID);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            return province.Name + city.Name + district.Name;
        }
        /// <param name="AddressInfo">广东省|广州市|白云区</param>
        public static string getAddressID(string AddressInfo)
        {
            // This is the inverse of getAddressInfo. Input such as "广东省|广州市|白云区" becomes
            // "id|id|id". Any count other than three parts returns an empty string.
            string[] tmp = AddressInfo.Split('|');
            if (tmp.Length == 3)
            {
                // Each name is looked up on its own. An unmatched name contributes the ID of the
                // default entity returned for a miss.
                return getProvince(tmp[0]).ProvinceID.ToString() + "|" + getCity(tmp[1]).CityID.ToString() + "|" + getDistrict(tmp[2]).DistrictID.ToString();
            }
            return string.Empty;
        }
        public static string getAddressIDByDistrictName(string DistrictName)
        {
            District district = getDistrict(DistrictName);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            // The output has the same "province|city|district" ID layout that getAddressInfo
            // accepts.
            return province.ProvinceID.ToString() + "|" + city.CityID.ToString() + "|" + district.DistrictID.ToString();
        }
        public static string getAddressIDByDistrictID(int DistrictID)
        {
            District district = getDistrict(DistrictID);
            City city = getCity(district.CityID);
            Province province = getProvince(city.ProvinceID);
            return province.ProvinceID.ToString() + "|" + city.CityID.ToString() + "|" + district.DistrictID.ToString(); ;
        }
        #region IList<District> List;

        /// <summary>
        /// 获取Xml大区数据.
        /// </summary>
        /// <returns>返回一个地区列表对象.</returns>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.Regional> getRegionalList()
        {
            // The Name check is true for both start and end tags. HasAttributes lets only start
            // tags that carry attributes through, so each element is added once.
            StringReader rdr = new StringReader(DistrictSelect.Regionals);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.Regional> Regionals = new List<Ralrotix.Utility.DistrictSelect.Entity.Regional>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Regional") && myReader.HasAttributes)
                {
                    // int.Parse throws if a Regional element has no ID attribute or has a
                    // non-numeric one.
                    Regionals.Add(new Ralrotix.Utility.DistrictSelect.Entity.Regional { RegionalID = int.Parse(myReader["ID"]), Name = myReader["RegionalName"] });
                }
            }
            return Regionals;
        }
        public static Ralrotix.Utility.DistrictSelect.Entity.Regional getRegional(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Regionals);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // IDs are compared as text, so the attribute must be in the exact form
                // ID.ToString() produces. For example, "0100" does not match 100. An element that
                // has attributes but no ID makes the Equals call throw.
                if (myReader.Name.Equals("Regional") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.Regional { RegionalID = int.Parse(myReader["ID"]), Name = myReader["RegionalName"] };
                }
            }
            // A miss gives a Regional with RegionalID 0 and Name null.
            return new Ralrotix.Utility.DistrictSelect.Entity.Regional();
        }
        public static Ralrotix.Utility.DistrictSelect.Entity.Regional getRegional(string RegionalName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Regionals);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // The name match is ordinal and case-sensitive, and the first match in document
                // order is returned.
                if (myReader.Name.Equals("Regional") && myReader.HasAttributes && myReader["RegionalName"].Equals(RegionalName))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.Regional { RegionalID = int.Parse(myReader["ID"]), Name = myReader["RegionalName"] };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.Regional();
        }
        #region Province;

        /// <summary>
        /// 获取Xml省份数据.
        /// </summary>
        /// <returns>返回一个省份列表对象.</returns>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.Province> getProvinceList()
        {

            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.Province> Provinces = new List<Ralrotix.Utility.DistrictSelect.Entity.Province>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Province") && myReader.HasAttributes)
                {
                    // PY comes through as read, so a missing PY attribute gives null. A missing ID
                    // or RID attribute makes int.Parse throw.
                    Provinces.Add(new Ralrotix.Utility.DistrictSelect.Entity.Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) });
                }
            }
            return Provinces;
        }

        /// <summary>
        /// Returns the provinces whose RID text equals RegionalID, in document order. An unknown
        /// RegionalID gives an empty list.
        /// </summary>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.Province> getProvinceList(int RegionalID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.Province> Provinces = new List<Ralrotix.Utility.DistrictSelect.Entity.Province>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Province") && myReader.HasAttributes && myReader["RID"].Equals(RegionalID.ToString()))
                {
                    Provinces.Add(new Ralrotix.Utility.DistrictSelect.Entity.Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) });
                }
            }
            return Provinces;
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.Province getProvince(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Province") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) };
                }
            }
            // A miss returns a default Province, not null, so callers cannot detect "not found"
            // with a null check.
            return new Ralrotix.Utility.DistrictSelect.Entity.Province();
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.Province getProvince(string ProvinceName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Provinces);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Province") && myReader.HasAttributes && myReader["ProvinceName"].Equals(ProvinceName))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.Province { ProvinceID = int.Parse(myReader["ID"]), Name = myReader["ProvinceName"], PY = myReader["PY"], RegionalID = int.Parse(myReader["RID"]) };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.Province();
        }
        #endregion
        #region City
        /// <summary>
        /// 获取本Xml城市数据.
        /// </summary>
        /// <returns>返回一个城市列表对象.</returns>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.City> getCityList()
        {
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.City> Citys = new List<Ralrotix.Utility.DistrictSelect.Entity.City>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("City") && myReader.HasAttributes)
                {

                    // PY and ZipCode are copied as read and are null when the attribute is
                    // missing. ID and PID are required by Int32.Parse.
                    Citys.Add(new Ralrotix.Utility.DistrictSelect.Entity.City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] });
                }
            }
            return Citys;
        }

        /// <summary>
        /// Cities whose PID text equals ProvinceID, in document order. The list is empty when none
        /// match.
        /// </summary>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.City> getCityList(int ProvinceID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.City> Citys = new List<Ralrotix.Utility.DistrictSelect.Entity.City>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("City") && myReader.HasAttributes && myReader["PID"].Equals(ProvinceID.ToString()))
                {

                    Citys.Add(new Ralrotix.Utility.DistrictSelect.Entity.City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] });
                }
            }
            return Citys;
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.City getCity(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                if (myReader.Name.Equals("City") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.City();
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.City getCity(string CityName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Cities);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // The first city whose CityName matches exactly is returned. Later entries with
                // the same name are never reached.
                if (myReader.Name.Equals("City") && myReader.HasAttributes && myReader["CityName"].Equals(CityName))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.City { CityID = Int32.Parse(myReader["ID"]), Name = myReader["CityName"], PY = myReader["PY"], ProvinceID = Int32.Parse(myReader["PID"]), ZipCode = myReader["ZipCode"] };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.City();
        }
        #endregion
        #region District
        /// <summary>
        /// 获取本Xml区域数据.
        /// </summary>
        /// <returns>返回一个区域列表对象.</returns>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.District> getDistrictList()
        {
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.District> Districts = new List<Ralrotix.Utility.DistrictSelect.Entity.District>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("District") && myReader.HasAttributes)
                {
                    Districts.Add(new Ralrotix.Utility.DistrictSelect.Entity.District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) });
                }
            }
            return Districts;
        }

        /// <summary>
        /// Districts whose CID text equals CityID, in document order. The list is empty when none
        /// match.
        /// </summary>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.District> getDistrictList(int CityID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.District> Districts = new List<Ralrotix.Utility.DistrictSelect.Entity.District>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("District") && myReader.HasAttributes && myReader["CID"].Equals(CityID.ToString()))
                {
                    Districts.Add(new Ralrotix.Utility.DistrictSelect.Entity.District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) });
                }
            }
            return Districts;
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.District getDistrict(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                if (myReader.Name.Equals("District") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.District();
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.District getDistrict(string DistrictName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Districts);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // The first exact match wins, which is the match that getAddressInfoByDistrictName
                // and getAddressIDByDistrictName rely on.
                if (myReader.Name.Equals("District") && myReader.HasAttributes && myReader["DistrictName"].Equals(DistrictName))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.District { DistrictID = Int32.Parse(myReader["ID"]), Name = myReader["DistrictName"], PY = myReader["PY"], CityID = Int32.Parse(myReader["CID"]) };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.District();
        }
        #endregion
        #region Township
        /// <summary>
        /// 获取本Xml城镇数据.
        /// </summary>
        /// <returns>返回一个城镇列表对象.</returns>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.Township> getTownshipList()
        {
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.Township> Townships = new List<Ralrotix.Utility.DistrictSelect.Entity.Township>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Township") && myReader.HasAttributes)
                {
                    Townships.Add(new Ralrotix.Utility.DistrictSelect.Entity.Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) });
                }
            }
            return Townships;
        }

        /// <summary>
        /// Townships whose DID text equals DistrictID, in document order. The list is empty when
        /// none match.
        /// </summary>
        public static IList<Ralrotix.Utility.DistrictSelect.Entity.Township> getTownshipList(int DistrictID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            List<Ralrotix.Utility.DistrictSelect.Entity.Township> Townships = new List<Ralrotix.Utility.DistrictSelect.Entity.Township>();
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Township") && myReader.HasAttributes && myReader["DID"].Equals(DistrictID.ToString()))
                {

                    Townships.Add(new Ralrotix.Utility.DistrictSelect.Entity.Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) });
                }
            }
            return Townships;
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.Township getTownship(int ID)
        {
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                if (myReader.Name.Equals("Township") && myReader.HasAttributes && myReader["ID"].Equals(ID.ToString()))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.Township();
        }

        public static Ralrotix.Utility.DistrictSelect.Entity.Township getTownship(string TownshipName)
        {
            StringReader rdr = new StringReader(DistrictSelect.Townships);
            XmlTextReader myReader = new XmlTextReader(rdr);
            while (myReader.Read())
            {
                // The name match is exact, and a miss returns a default Township rather than null.
                if (myReader.Name.Equals("Township") && myReader.HasAttributes && myReader["TownshipName"].Equals(TownshipName))
                {
                    return new Ralrotix.Utility.DistrictSelect.Entity.Township { TownshipID = Int32.Parse(myReader["ID"]), Name = myReader["TownshipName"], PY = myReader["PY"], DistrictID = Int32.Parse(myReader["DID"]) };
                }
            }
            return new Ralrotix.Utility.DistrictSelect.Entity.Township();
        }
        #endregion
        #endregion
    }
}
