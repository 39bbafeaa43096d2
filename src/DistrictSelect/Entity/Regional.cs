/*
 * Serializable holder for one regional entry, made up of its numeric id and its name.
 */
using System;
namespace Ralrotix.Utility.DistrictSelect.Entity
{
    /// <summary>
    /// 地区区集合
    /// </summary>
    [Serializable]
    public sealed class Regional
    {
        public int RegionalID { get; set; }

        public string Name { get; set; }
    }
}
