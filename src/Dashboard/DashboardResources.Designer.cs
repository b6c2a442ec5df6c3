namespace Lordetro.Em2s.Application.Dashboard {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DashboardResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DashboardResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lordetro.Em2s.Application.Dashboard.DashboardResources", typeof(DashboardResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while building the dashboard (page: {0}, widget index: {1}).
        /// </summary>
        internal static string DashboardBuildError {
            get {
                return ResourceManager.GetString("DashboardBuildError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The code {0} cannot be found in the dashboard generator configuration.
        /// </summary>
        internal static string DashboardCodeNotFound {
            get {
                return ResourceManager.GetString("DashboardCodeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No support for recurring repeat entity level (page: {0}, widget index: {1}, recurring repeat entity level: {2}).
        /// </summary>
        internal static string DashboardRepeatEntityLevelNotSupported {
            get {
                return ResourceManager.GetString("DashboardRepeatEntityLevelNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to find a valid template at {0}.
        /// </summary>
        internal static string DashboardTemplateNotFoundOrNotWellFormatted {
            get {
                return ResourceManager.GetString("DashboardTemplateNotFoundOrNotWellFormatted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing entity level ({0}) in repeat configuration.
        /// </summary>
        internal static string EntityLevelNotFoundInRepeatConfiguration {
            get {
                return ResourceManager.GetString("EntityLevelNotFoundInRepeatConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing entity type name ({0}) in repeat configuration.
        /// </summary>
        internal static string EntityTypeNameNotFoundInRepeatConfiguration {
            get {
                return ResourceManager.GetString("EntityTypeNameNotFoundInRepeatConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Time Series Attribute is missing.
        /// </summary>
        internal static string MissingTimeSeriesAttribute {
            get {
                return ResourceManager.GetString("MissingTimeSeriesAttribute", resourceCulture);
            }
        }
    }
}
