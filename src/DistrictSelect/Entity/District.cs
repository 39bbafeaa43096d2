namespace Ralrotix.Utility.DistrictSelect.Entity
{
    /// <summary>
    /// 数据结构：District
    /// </summary>
    [System.Serializable]
    public sealed class District
    {
        /// <summary>
        /// DistrictID属性
        /// </summary>
        public int DistrictID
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
        /// CityID属性
        /// </summary>
        public int CityID
        {
            get;
            set;
        }

    }
}
