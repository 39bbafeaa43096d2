namespace Ralrotix.Utility.DistrictSelect {
    using System;

    /// <summary>
    /// 强类型资源类：嵌入的行政区划 XML（DistrictSelect.resx）。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DistrictSelect {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DistrictSelect() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Ralrotix.Utility.DistrictSelect.DistrictSelect", typeof(DistrictSelect).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Data\Regionals.xml 的内容。
        /// </summary>
        internal static string Regionals {
            get {
                return ResourceManager.GetString("Regionals", resourceCulture);
            }
        }

        /// <summary>
        /// Data\Provinces.xml 的内容。
        /// </summary>
        internal static string Provinces {
            get {
                return ResourceManager.GetString("Provinces", resourceCulture);
            }
        }

        /// <summary>
        /// Data\Cities.xml 的内容。
        /// </summary>
        internal static string Cities {
            get {
                return ResourceManager.GetString("Cities", resourceCulture);
            }
        }

        /// <summary>
        /// Data\Districts.xml 的内容。
        /// </summary>
        internal static string Districts {
            get {
                return ResourceManager.GetString("Districts", resourceCulture);
            }
        }

        /// <summary>
        /// Data\Townships.xml 的内容。
        /// </summary>
        internal static string Townships {
            get {
                return ResourceManager.GetString("Townships", resourceCulture);
            }
        }
    }
}
