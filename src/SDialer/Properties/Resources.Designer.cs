namespace SDialer.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SDialer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static string ButtonA0 {
            get {
                return ResourceManager.GetString("ButtonA0", resourceCulture);
            }
        }

        internal static string ButtonA1 {
            get {
                return ResourceManager.GetString("ButtonA1", resourceCulture);
            }
        }

        internal static string ButtonA2 {
            get {
                return ResourceManager.GetString("ButtonA2", resourceCulture);
            }
        }

        internal static string ButtonA3 {
            get {
                return ResourceManager.GetString("ButtonA3", resourceCulture);
            }
        }

        internal static string ButtonA4 {
            get {
                return ResourceManager.GetString("ButtonA4", resourceCulture);
            }
        }

        internal static string ButtonA5 {
            get {
                return ResourceManager.GetString("ButtonA5", resourceCulture);
            }
        }

        internal static string ButtonA6 {
            get {
                return ResourceManager.GetString("ButtonA6", resourceCulture);
            }
        }

        internal static string ButtonA7 {
            get {
                return ResourceManager.GetString("ButtonA7", resourceCulture);
            }
        }

        internal static string ButtonA8 {
            get {
                return ResourceManager.GetString("ButtonA8", resourceCulture);
            }
        }

        internal static string ButtonA9 {
            get {
                return ResourceManager.GetString("ButtonA9", resourceCulture);
            }
        }

        internal static string ButtonB0 {
            get {
                return ResourceManager.GetString("ButtonB0", resourceCulture);
            }
        }

        internal static string ButtonB1 {
            get {
                return ResourceManager.GetString("ButtonB1", resourceCulture);
            }
        }

        internal static string ButtonB2 {
            get {
                return ResourceManager.GetString("ButtonB2", resourceCulture);
            }
        }

        internal static string ButtonB3 {
            get {
                return ResourceManager.GetString("ButtonB3", resourceCulture);
            }
        }

        internal static string ButtonB4 {
            get {
                return ResourceManager.GetString("ButtonB4", resourceCulture);
            }
        }

        internal static string ButtonB5 {
            get {
                return ResourceManager.GetString("ButtonB5", resourceCulture);
            }
        }

        internal static string ButtonB6 {
            get {
                return ResourceManager.GetString("ButtonB6", resourceCulture);
            }
        }

        internal static string ButtonB7 {
            get {
                return ResourceManager.GetString("ButtonB7", resourceCulture);
            }
        }

        internal static string ButtonB8 {
            get {
                return ResourceManager.GetString("ButtonB8", resourceCulture);
            }
        }

        internal static string ButtonB9 {
            get {
                return ResourceManager.GetString("ButtonB9", resourceCulture);
            }
        }

        internal static string CType0 {
            get {
                return ResourceManager.GetString("CType0", resourceCulture);
            }
        }

        internal static string CType1 {
            get {
                return ResourceManager.GetString("CType1", resourceCulture);
            }
        }

        internal static string CType10 {
            get {
                return ResourceManager.GetString("CType10", resourceCulture);
            }
        }

        internal static string CType2 {
            get {
                return ResourceManager.GetString("CType2", resourceCulture);
            }
        }

        internal static string CType3 {
            get {
                return ResourceManager.GetString("CType3", resourceCulture);
            }
        }

        internal static string CType4 {
            get {
                return ResourceManager.GetString("CType4", resourceCulture);
            }
        }

        internal static string CType5 {
            get {
                return ResourceManager.GetString("CType5", resourceCulture);
            }
        }

        internal static string CType6 {
            get {
                return ResourceManager.GetString("CType6", resourceCulture);
            }
        }

        internal static string CType7 {
            get {
                return ResourceManager.GetString("CType7", resourceCulture);
            }
        }

        internal static string CType8 {
            get {
                return ResourceManager.GetString("CType8", resourceCulture);
            }
        }

        internal static string CType9 {
            get {
                return ResourceManager.GetString("CType9", resourceCulture);
            }
        }

        internal static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }

        internal static string String10 {
            get {
                return ResourceManager.GetString("String10", resourceCulture);
            }
        }

        internal static string String11 {
            get {
                return ResourceManager.GetString("String11", resourceCulture);
            }
        }

        internal static string String12 {
            get {
                return ResourceManager.GetString("String12", resourceCulture);
            }
        }

        internal static string String13 {
            get {
                return ResourceManager.GetString("String13", resourceCulture);
            }
        }

        internal static string String14 {
            get {
                return ResourceManager.GetString("String14", resourceCulture);
            }
        }

        internal static string String15 {
            get {
                return ResourceManager.GetString("String15", resourceCulture);
            }
        }

        internal static string String2 {
            get {
                return ResourceManager.GetString("String2", resourceCulture);
            }
        }

        internal static string String3 {
            get {
                return ResourceManager.GetString("String3", resourceCulture);
            }
        }

        internal static string String4 {
            get {
                return ResourceManager.GetString("String4", resourceCulture);
            }
        }

        internal static string String6 {
            get {
                return ResourceManager.GetString("String6", resourceCulture);
            }
        }

        internal static string String7 {
            get {
                return ResourceManager.GetString("String7", resourceCulture);
            }
        }

        internal static string String8 {
            get {
                return ResourceManager.GetString("String8", resourceCulture);
            }
        }

        internal static string String9 {
            get {
                return ResourceManager.GetString("String9", resourceCulture);
            }
        }

        internal static string mnCopy {
            get {
                return ResourceManager.GetString("mnCopy", resourceCulture);
            }
        }

        internal static string mnCut {
            get {
                return ResourceManager.GetString("mnCut", resourceCulture);
            }
        }

        internal static string mnPast {
            get {
                return ResourceManager.GetString("mnPast", resourceCulture);
            }
        }
    }
}
