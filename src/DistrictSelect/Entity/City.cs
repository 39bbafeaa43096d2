namespace Ralrotix.Utility.DistrictSelect.Entity
{
    /// <summary>
    /// 数据结构：City
    /// </summary>
    [System.Serializable]
    public sealed class City
    {
        /// <summary>
        /// CityID属性
        /// </summary>
        public int CityID
        {
            get;
            set;
        }

        /// <summary>
        /// Name属性
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// PY属性
        /// </summary>
        public string PY
        {
            get;
            set;
        }

        /// <summary>
        /// ProvinceID属性
        /// </summary>
        public int ProvinceID
        {
            // Holds the ProvinceID of the owning Province. Nothing in this class checks that such
            // a province exists or that the two records agree.
            get;
            set;
        }

        /// <summary>
        /// ZipCode属性
        /// </summary>
        public string ZipCode
        {
            get;
            set;
        }

    }
}
