/*
 * Provides a typed accessor for the assembly's embedded resources under the name
 * EyeRest.Properties.Resources. ResourceManager is created once, on first use, and then cached in
 * a static field. Culture starts as null, and it is shared by every lookup made through this
 * class.
 */
namespace EyeRest.Properties {
    /// <summary>
    ///  一個強型別的資源類別，用於查詢當地語系化的字串等等。
    /// </summary>
    // 這個類別是自動利用 ResGen 這類的工具，或藉著從 VS 專案中移除 / 新增資源
    // 來由 StronglyTypedResourceBuilder 所產生。若要新增或移除成員，請編輯您的 .ResX
    // 檔，然後重新執行 ResGen，或是移除 VS 專案再重新加入。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        /// <summary>
        /// Null until the ResourceManager getter first runs; from then on that one instance is
        /// reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null unless set through Culture; a null culture makes ResourceManager lookups use the
        /// thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        /// <summary>
        ///  傳回這個類別所使用的快取過的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and the assignment are not locked, so two threads on first use can
                // each build a manager; the last one stored is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EyeRest.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///  針對所有的資源查閱覆寫目前執行緒的 CurrentCulture 屬性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // The value is stored without validation and applies to lookups made after it is
                // set.
                resourceCulture = value;
            }
        }
    }
}
