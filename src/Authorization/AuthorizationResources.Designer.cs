namespace Lordetro.Em2s.Application.Authorization {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AuthorizationResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AuthorizationResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lordetro.Em2s.Application.Authorization.AuthorizationResources", typeof(AuthorizationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Access audit logs.
        /// </summary>
        public static string AccessAuditLogPermission {
            get {
                return ResourceManager.GetString("AccessAuditLogPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Access Configurator in edition.
        /// </summary>
        public static string AccessConfiguratorInEditionPermission {
            get {
                return ResourceManager.GetString("AccessConfiguratorInEditionPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Access Configurator in read only mode.
        /// </summary>
        public static string AccessConfiguratorInReadOnlyModePermission {
            get {
                return ResourceManager.GetString("AccessConfiguratorInReadOnlyModePermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Workspace access.
        /// </summary>
        public static string AccessWorkspacePermission {
            get {
                return ResourceManager.GetString("AccessWorkspacePermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Acquire and ingest external data.
        /// </summary>
        public static string AcquisitionAccessPermission {
            get {
                return ResourceManager.GetString("AcquisitionAccessPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Administrator.
        /// </summary>
        public static string AdministratorRole {
            get {
                return ResourceManager.GetString("AdministratorRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configuration Viewer.
        /// </summary>
        public static string ConfigurationViewerRole {
            get {
                return ResourceManager.GetString("ConfigurationViewerRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configurator.
        /// </summary>
        public static string ConfiguratorRole {
            get {
                return ResourceManager.GetString("ConfiguratorRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configure dashboard.
        /// </summary>
        public static string ConfigureDashboardPermission {
            get {
                return ResourceManager.GetString("ConfigureDashboardPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configure entity from workspace.
        /// </summary>
        public static string ConfigureEntityFromWorkspacePermission {
            get {
                return ResourceManager.GetString("ConfigureEntityFromWorkspacePermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Access dashboard.
        /// </summary>
        public static string DashboardAccessPermission {
            get {
                return ResourceManager.GetString("DashboardAccessPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edit dashboard.
        /// </summary>
        public static string DashboardEditionPermission {
            get {
                return ResourceManager.GetString("DashboardEditionPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Access data administration tool.
        /// </summary>
        public static string DataAdministrationPermission {
            get {
                return ResourceManager.GetString("DataAdministrationPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Remove data.
        /// </summary>
        public static string DataDeletionPermission {
            get {
                return ResourceManager.GetString("DataDeletionPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Data Manager.
        /// </summary>
        public static string DataManagerProfile {
            get {
                return ResourceManager.GetString("DataManagerProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enter, validate or update data.
        /// </summary>
        public static string DataModificationPermission {
            get {
                return ResourceManager.GetString("DataModificationPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate data.
        /// </summary>
        public static string DataValidationPermission {
            get {
                return ResourceManager.GetString("DataValidationPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Local Admin.
        /// </summary>
        public static string LocalAdminProfile {
            get {
                return ResourceManager.GetString("LocalAdminProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Manage entity comment.
        /// </summary>
        public static string ManageEntityCommentPermission {
            get {
                return ResourceManager.GetString("ManageEntityCommentPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Manage workspace public views.
        /// </summary>
        public static string ManagerPublicViewsPermission {
            get {
                return ResourceManager.GetString("ManagerPublicViewsPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enter time series data manually.
        /// </summary>
        public static string ManualDataEntryPermission {
            get {
                return ResourceManager.GetString("ManualDataEntryPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à User manager.
        /// </summary>
        public static string UserManagerPermission {
            get {
                return ResourceManager.GetString("UserManagerPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à User.
        /// </summary>
        public static string UserRole {
            get {
                return ResourceManager.GetString("UserRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à View data.
        /// </summary>
        public static string ViewDataPermission {
            get {
                return ResourceManager.GetString("ViewDataPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à View entity comment.
        /// </summary>
        public static string ViewEntityCommentPermission {
            get {
                return ResourceManager.GetString("ViewEntityCommentPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Viewer.
        /// </summary>
        public static string ViewerProfile {
            get {
                return ResourceManager.GetString("ViewerProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Access Environment Manager workspace.
        /// </summary>
        public static string WorkspaceAccessPermission {
            get {
                return ResourceManager.GetString("WorkspaceAccessPermission", resourceCulture);
            }
        }
    }
}
