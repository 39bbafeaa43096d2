using System;

namespace Ralrotix.Utility.DistrictSelect.Entity
{
    /// <summary>
    /// 乡镇
    /// </summary>
    [Serializable]
    public sealed class Township
    {
        /// <summary>
        /// 乡镇ID
        /// </summary>
        public int TownshipID { get; set; }
        /// <summary>
        /// 乡镇名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 乡镇拼音首字母
        /// </summary>
        public string PY { get; set; }
        /// <summary>
        /// 乡镇属于的区县
        /// </summary>
        public int DistrictID { get; set; }
    }
}
