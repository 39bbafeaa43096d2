namespace Ralrotix.Utility.DistrictSelect.Entity
{
    /// <summary>
    /// 数据结构：Province
    /// </summary>
    [System.Serializable]
    public sealed class Province
    {
        /// <summary>
        /// ProvinceID属性
        /// </summary>
        public int ProvinceID
        {
            // This is the key that City.ProvinceID refers to when linking a city to its province.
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
        /// RegionalID属性
        /// </summary>
        public int RegionalID
        {
            get;
            set;
        }

    }
}
