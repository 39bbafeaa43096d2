/*
 * Looks up a five-level place hierarchy (regionals, provinces, cities, districts and townships)
 * held in five XML files under the site's content folder, and builds address strings from it.
 * Every lookup checks HttpRuntime.Cache under a key built from the level and the argument. On a
 * miss it streams the whole file with an XmlTextReader, builds entities from element attributes,
 * and inserts the result with a CacheDependency on that file, so editing the file evicts the
 * entry. Child levels point to their parents through the RID, PID, CID and DID attributes, and the
 * address methods walk from district to city to province through them. Address IDs and address
 * infos are '|'-separated triples of province, city and district.
 */
using System.Collections.Generic;
using System.Web;
using System.Xml;
using System.Web.Caching;
using Ralrotix.Utility.DistrictSelect.Entity;

namespace Ralrotix.Utility.DistrictSelect 
{
    /// <summary>
    /// Holds no instance state; the only shared state is HttpRuntime.Cache, which every method
    /// reads and writes under string keys such as "Provinces", "Provinces-3" or "Province-3", so an
    /// entry built for one request is reused by later ones.
    /// </summary>
    public static class DistrictInfoXML
    {
        /// <summary>
        /// All five paths are mapped once, when the class is first used. MapPath goes through
        /// HttpContext.Current, so that first use has to happen while a request is being served, or
        /// type initialization fails and the class stays unusable in that application domain.
        /// </summary>
        private static string urlRegionals = HttpContext.Current.Server.MapPath("/Content/District/Regionals.xml");
        private static string urlProvinces = HttpContext.Current.Server.MapPath("/Content/District/Provinces.xml");
        private static string urlCities = HttpContext.Current.Server.MapPath("/Content/District/Cities.xml");
        private static string urlDistricts = HttpContext.Current.Server.MapPath("/Content/District/Districts.xml");
        private static string urlTownships = HttpContext.Current.Server.MapPath("/Content/District/Townships.xml");

        /// <summary>
        /// Turns a "provinceID|cityID|districtID" string into a display name by joining the three
        /// names with no separator; e.g. "1|2" returns "" while "1|2|3" looks up all three levels.
        /// </summary>
        public static string getAddressInfo(string AddressID)
        {
            // Split keeps empty parts, so "1||3" still has three parts and int.Parse("") throws a
            // FormatException; a null argument throws before the count check.
            var AddressIDs = AddressID.Split('|');
            if (AddressIDs.Length == 3)
            {
                var province = getProvince(int.Parse(AddressIDs[0]));
                var city = getCity(int.Parse(AddressIDs[1]));
                // A missing ID returns a default entity whose Name is null, which adds nothing to
                // the address.
                var district = getDistrict(int.Parse(AddressIDs[2]));
                // The city name is dropped when it equals the province name: province "A", city
                // "A", district "B" gives "AB", not "AAB".
                return province.Name + (string.Equals(province.Name, city.Name) ? string.Empty : city.Name) + district.Name;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Resolves the district by exact name, taking the first match in file order, then walks up
        /// through its CityID and the city's ProvinceID. Unlike getAddressInfo, the city name is
        /// appended even when it matches the province name.
        /// </summary>
        public static string getAddressInfoByDistrictName(string DistrictName)
        {
            var district = getDistrict(DistrictName);
            var city = getCity(district.CityID);
            var province = getProvince(city.ProvinceID);
            return province.Name + city.Name + district.Name;
        }

        /// <summary>
        /// Uses the same upward walk as getAddressInfoByDistrictName but starts from a district ID.
        /// An unknown ID gives a newly constructed District, and the walk continues from whatever
        /// CityID that object holds.
        /// </summary>
        public static string getAddressInfoByDistrictID(int DistrictID)
        {
            var district = getDistrict(DistrictID);
            var city = getCity(district.CityID);
            var province = getProvince(city.ProvinceID);
            return province.Name + city.Name + district.Name;
        }

        /// <summary>
        /// Does the reverse of getAddressInfo: it takes "province|city|district" names and returns
        /// their IDs joined by '|'. Names are matched exactly and case-sensitively, and each level
        /// is looked up by its own name alone.
        /// </summary>
        public static string getAddressID(string AddressInfo)
        {
            var AddressInfos = AddressInfo.Split('|');
            if (AddressInfos.Length == 3)
            {
                // An unmatched name contributes the ID of a newly constructed entity instead of
                // throwing, so the result still has three parts.
                return getProvince(AddressInfos[0]).ProvinceID + "|" + getCity(AddressInfos[1]).CityID + "|" + getDistrict(AddressInfos[2]).DistrictID;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the same triple format that getAddressID produces, built by walking up from a
        /// district's name.
        /// </summary>
        public static string getAddressIDByDistrictName(string DistrictName)
        {
            var district = getDistrict(DistrictName);
            var city = getCity(district.CityID);
            var province = getProvince(city.ProvinceID);
            return province.ProvinceID.ToString() + "|" + city.CityID.ToString() + "|" + district.DistrictID.ToString();
        }

        /// <summary>
        /// Does the same as getAddressIDByDistrictName but starts from an ID. The district ID in
        /// the result is read back from the found element, not copied from the argument, so it
        /// reflects whether the lookup matched.
        /// </summary>
        public static string getAddressIDByDistrictID(int DistrictID)
        {
            var district = getDistrict(DistrictID);
            var city = getCity(district.CityID);
            var province = getProvince(city.ProvinceID);
            return province.ProvinceID.ToString() + "|" + city.CityID.ToString() + "|" + district.DistrictID.ToString();
        }

        #region Regional - 大区
        /// <summary>
        /// Loads every Regional element once per file version; the XmlTextReader is closed once
        /// the file is read.
        /// </summary>
        public static IList<Regional> getRegionalList()
        {
            // The whole-file list uses a fixed key, while the filtered and single-item lookups
            // below append their argument so their entries stay apart.
            string key = "Regionals";
            // The null check and the later read are separate cache calls; two requests can both
            // miss and both parse the file. A miss returns the list it has just parsed, even if
            // the cache drops the entry at once.
            if (HttpRuntime.Cache[key] == null)
            {
                // The reader visits every node in document order; Read returns false at the end of
                // the file, which ends the loop.
                XmlTextReader xml = new XmlTextReader(urlRegionals);
                List<Regional> items = new List<Regional>();
                while (xml.Read())
                {
                    // Matching by Name also meets the closing tag of a non-empty Regional element,
                    // which carries no attributes; HasAttributes skips that tag. The root
                    // element's name differs, so it never matches.
                    if (xml.Name.Equals("Regional") && xml.HasAttributes)
                    {
                        // The ID attribute must parse as an integer, or int.Parse throws and
                        // nothing is cached for this key.
                        items.Add(new Regional() { RegionalID = int.Parse(xml["ID"]), Name = xml["RegionalName"] });
                    }
                }
                xml.Close();
                // The dependency watches the file on disk, so an edit to Regionals.xml evicts this
                // entry and the next call reads the file again. The entry has no time-based
                // expiration, though the cache can still drop it under memory pressure.
                CacheDependency dependency = new CacheDependency(urlRegionals);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            // The cached list is shared by all callers, so changes made to it are seen by every
            // later request until the file changes.
            return (IList<Regional>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// Scans for the first Regional whose ID attribute text equals ID.ToString(). The
        /// comparison is on text, so an attribute written as "07" does not match 7.
        /// </summary>
        public static Regional getRegional(int ID)
        {
            string key = "Regional-" + ID;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlRegionals);
                // This default stays in place if no element matches, and it is cached like a real
                // hit. Later calls for an unknown ID return it without reading the file until the
                // file changes.
                Regional item = new Regional();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Regional") && xml.HasAttributes && xml["ID"].Equals(ID.ToString()))
                    {
                        item = new Regional() { RegionalID = int.Parse(xml["ID"]), Name = xml["RegionalName"] };
                        // Stopping at the first match makes duplicate IDs resolve to the earliest
                        // element in the file.
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlRegionals);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (Regional)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// The name is compared exactly and case-sensitively with the RegionalName attribute; an
        /// element with attributes but without RegionalName makes the Equals call throw.
        /// </summary>
        public static Regional getRegional(string RegionalName)
        {
            string key = "Regional-" + RegionalName;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlRegionals);
                Regional item = new Regional();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Regional") && xml.HasAttributes && xml["RegionalName"].Equals(RegionalName))
                    {
                        item = new Regional() { RegionalID = int.Parse(xml["ID"]), Name = xml["RegionalName"] };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlRegionals);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (Regional)HttpRuntime.Cache[key];
        }
        #endregion

        #region Province - 省
        /// <summary>
        /// Provinces carry a PY attribute and their parent regional's ID in RID; ID and RID are
        /// both parsed as integers.
        /// </summary>
        public static IList<Province> getProvinceList()
        {
            string key = "Provinces";
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlProvinces);
                List<Province> items = new List<Province>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Province") && xml.HasAttributes)
                    {
                        items.Add(new Province() { ProvinceID = int.Parse(xml["ID"]), Name = xml["ProvinceName"], PY = xml["PY"], RegionalID = int.Parse(xml["RID"]) });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlProvinces);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<Province>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// Each RegionalID gets its own cached list under "Provinces-" plus the ID, separate from
        /// the full list. A RegionalID with no provinces caches an empty list, not null, so the
        /// next call hits the cache.
        /// </summary>
        public static IList<Province> getProvinceList(int RegionalID)
        {
            string key = "Provinces-" + RegionalID.ToString();
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlProvinces);
                List<Province> items = new List<Province>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Province") && xml.HasAttributes && xml["RID"].Equals(RegionalID.ToString()))
                    {
                        items.Add(new Province() { ProvinceID = int.Parse(xml["ID"]), Name = xml["ProvinceName"], PY = xml["PY"], RegionalID = int.Parse(xml["RID"]) });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlProvinces);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<Province>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// The address methods use this to turn a province ID into its name. It compares text and
        /// caches a default entity on a miss, as getRegional(int) does.
        /// </summary>
        public static Province getProvince(int ID)
        {
            string key = "Province-" + ID;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlProvinces);
                Province item = new Province();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Province") && xml.HasAttributes && xml["ID"].Equals(ID.ToString()))
                    {
                        item = new Province() { ProvinceID = int.Parse(xml["ID"]), Name = xml["ProvinceName"], PY = xml["PY"], RegionalID = int.Parse(xml["RID"]) };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlProvinces);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (Province)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// getAddressID uses this to turn a province name into its ID; a name with no match yields
        /// a default Province, which is cached under this name.
        /// </summary>
        public static Province getProvince(string ProvinceName)
        {
            string key = "Province-" + ProvinceName;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlProvinces);
                Province item = new Province();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Province") && xml.HasAttributes && xml["ProvinceName"].Equals(ProvinceName))
                    {
                        item = new Province() { ProvinceID = int.Parse(xml["ID"]), Name = xml["ProvinceName"], PY = xml["PY"], RegionalID = int.Parse(xml["RID"]) };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlProvinces);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (Province)HttpRuntime.Cache[key];
        }
        #endregion

        #region City - 市
        /// <summary>
        /// Cities add a ZipCode attribute and point to their province through PID, which the upward
        /// walks in the address methods follow.
        /// </summary>
        public static IList<City> getCityList()
        {
            string key = "Cities";
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlCities);
                List<City> items = new List<City>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("City") && xml.HasAttributes)
                    {
                        items.Add(new City() { CityID = int.Parse(xml["ID"]), Name = xml["CityName"], PY = xml["PY"], ProvinceID = int.Parse(xml["PID"]), ZipCode = xml["ZipCode"] });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlCities);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<City>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// Filters on the PID attribute text; e.g. ProvinceID 3 keeps the elements with PID="3" and
        /// caches them under "Cities-3".
        /// </summary>
        public static IList<City> getCityList(int ProvinceID)
        {
            string key = "Cities-" + ProvinceID.ToString();
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlCities);
                List<City> items = new List<City>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("City") && xml.HasAttributes && xml["PID"].Equals(ProvinceID.ToString()))
                    {
                        items.Add(new City() { CityID = int.Parse(xml["ID"]), Name = xml["CityName"], PY = xml["PY"], ProvinceID = int.Parse(xml["PID"]), ZipCode = xml["ZipCode"] });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlCities);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<City>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// Only the ID attribute is matched here; getAddressInfo compares the returned city's name
        /// with the province name.
        /// </summary>
        public static City getCity(int ID)
        {
            string key = "City-" + ID;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlCities);
                City item = new City();
                while (xml.Read())
                {
                    if (xml.Name.Equals("City") && xml.HasAttributes && xml["ID"].Equals(ID.ToString()))
                    {
                        item = new City() { CityID = int.Parse(xml["ID"]), Name = xml["CityName"], PY = xml["PY"], ProvinceID = int.Parse(xml["PID"]), ZipCode = xml["ZipCode"] };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlCities);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (City)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// Matches the CityName attribute exactly; a city name that appears more than once in the
        /// file resolves to its first element.
        /// </summary>
        public static City getCity(string CityName)
        {
            string key = "City-" + CityName;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlCities);
                City item = new City();
                while (xml.Read())
                {
                    if (xml.Name.Equals("City") && xml.HasAttributes && xml["CityName"].Equals(CityName))
                    {
                        item = new City() { CityID = int.Parse(xml["ID"]), Name = xml["CityName"], PY = xml["PY"], ProvinceID = int.Parse(xml["PID"]), ZipCode = xml["ZipCode"] };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlCities);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (City)HttpRuntime.Cache[key];
        }
        #endregion

        #region District - 区/县
        /// <summary>
        /// Districts point to their city through CID; this full list is cached under "Districts",
        /// apart from the per-city lists.
        /// </summary>
        public static IList<District> getDistrictList()
        {
            string key = "Districts";
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlDistricts);
                List<District> items = new List<District>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("District") && xml.HasAttributes)
                    {
                        items.Add(new District() { DistrictID = int.Parse(xml["ID"]), Name = xml["DistrictName"], PY = xml["PY"], CityID = int.Parse(xml["CID"]) });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlDistricts);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<District>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// For CityID 12, only elements with CID="12" are kept, and the list is cached under
        /// "Districts-12".
        /// </summary>
        public static IList<District> getDistrictList(int CityID)
        {
            string key = "Districts-" + CityID.ToString();
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlDistricts);
                List<District> items = new List<District>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("District") && xml.HasAttributes && xml["CID"].Equals(CityID.ToString()))
                    {
                        items.Add(new District() { DistrictID = int.Parse(xml["ID"]), Name = xml["DistrictName"], PY = xml["PY"], CityID = int.Parse(xml["CID"]) });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlDistricts);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<District>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// This is the starting point of getAddressInfoByDistrictID and getAddressIDByDistrictID;
        /// the CityID it returns drives the rest of their walk.
        /// </summary>
        public static District getDistrict(int ID)
        {
            string key = "District-" + ID;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlDistricts);
                District item = new District();
                while (xml.Read())
                {
                    if (xml.Name.Equals("District") && xml.HasAttributes && xml["ID"].Equals(ID.ToString()))
                    {
                        item = new District() { DistrictID = int.Parse(xml["ID"]), Name = xml["DistrictName"], PY = xml["PY"], CityID = int.Parse(xml["CID"]) };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlDistricts);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (District)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// This is the starting point of the ByDistrictName methods. A name used by districts in
        /// several cities resolves to the first one in Districts.xml, and the rest of the address
        /// follows from that district.
        /// </summary>
        public static District getDistrict(string DistrictName)
        {
            string key = "District-" + DistrictName;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlDistricts);
                District item = new District();
                while (xml.Read())
                {
                    if (xml.Name.Equals("District") && xml.HasAttributes && xml["DistrictName"].Equals(DistrictName))
                    {
                        item = new District() { DistrictID = int.Parse(xml["ID"]), Name = xml["DistrictName"], PY = xml["PY"], CityID = int.Parse(xml["CID"]) };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlDistricts);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (District)HttpRuntime.Cache[key];
        }
        #endregion

        #region Township - 街道/城镇
        /// <summary>
        /// Townships point to their district through DID; none of the address methods in this class
        /// read them.
        /// </summary>
        public static IList<Township> getTownshipList()
        {
            string key = "Townships";
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlTownships);
                List<Township> items = new List<Township>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Township") && xml.HasAttributes)
                    {
                        items.Add(new Township() { TownshipID = int.Parse(xml["ID"]), Name = xml["TownshipName"], PY = xml["PY"], DistrictID = int.Parse(xml["DID"]) });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlTownships);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<Township>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// For DistrictID 5, the elements with DID="5" are collected and cached under
        /// "Townships-5", as an empty list if none match.
        /// </summary>
        public static IList<Township> getTownshipList(int DistrictID)
        {
            string key = "Townships-" + DistrictID.ToString();
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlTownships);
                List<Township> items = new List<Township>();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Township") && xml.HasAttributes && xml["DID"].Equals(DistrictID.ToString()))
                    {
                        items.Add(new Township() { TownshipID = int.Parse(xml["ID"]), Name = xml["TownshipName"], PY = xml["PY"], DistrictID = int.Parse(xml["DID"]) });
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlTownships);
                HttpRuntime.Cache.Insert(key, items, dependency);
                return items;
            }
            return (IList<Township>)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// Applies the same scan-and-cache pattern as the other single lookups to Townships.xml,
        /// comparing the ID attribute as text.
        /// </summary>
        public static Township getTownship(int ID)
        {
            string key = "Township-" + ID;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlTownships);
                Township item = new Township();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Township") && xml.HasAttributes && xml["ID"].Equals(ID.ToString()))
                    {
                        item = new Township() { TownshipID = int.Parse(xml["ID"]), Name = xml["TownshipName"], PY = xml["PY"], DistrictID = int.Parse(xml["DID"]) };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlTownships);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (Township)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// Matches the TownshipName attribute exactly and stops at the first hit; a miss caches a
        /// default Township under this name.
        /// </summary>
        public static Township getTownship(string TownshipName)
        {
            string key = "Township-" + TownshipName;
            if (HttpRuntime.Cache[key] == null)
            {
                XmlTextReader xml = new XmlTextReader(urlTownships);
                Township item = new Township();
                while (xml.Read())
                {
                    if (xml.Name.Equals("Township") && xml.HasAttributes && xml["TownshipName"].Equals(TownshipName))
                    {
                        item = new Township() { TownshipID = int.Parse(xml["ID"]), Name = xml["TownshipName"], PY = xml["PY"], DistrictID = int.Parse(xml["DID"]) };
                        break;
                    }
                }
                xml.Close();
                CacheDependency dependency = new CacheDependency(urlTownships);
                HttpRuntime.Cache.Insert(key, item, dependency);
                return item;
            }
            return (Township)HttpRuntime.Cache[key];
        }
        #endregion
    }
}
