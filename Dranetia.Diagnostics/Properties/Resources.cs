/*
 * Typed accessors for the form's text: each property looks up its key through ResourceManager with
 * resourceCulture, so the text comes from the resource file for that culture.
 */
namespace Dranetia.Diagnostics.Properties {
    internal partial class Resources {
        
        /// <summary>
        /// Banner written after a diagnostic finishes without error or cancellation.
        /// </summary>
        internal static string DiagCompleteMessage {
            get {
                return ResourceManager.GetString("DiagCompleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Banner written after the worker reports an exception, following the error line.
        /// </summary>
        internal static string DiagErrorMessage {
            get {
                return ResourceManager.GetString("DiagErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Banner written when a run ends through CancelException after an abort.
        /// </summary>
        internal static string DiagUserMessage {
            get {
                return ResourceManager.GetString("DiagUserMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Popup text shown when the chosen folder is not named Renvenor; the folder dialog then
        /// opens again.
        /// </summary>
        internal static string FolderError {
            get {
                return ResourceManager.GetString("FolderError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Written to the message box once, when the form is constructed.
        /// </summary>
        internal static string IntroMessage {
            get {
                return ResourceManager.GetString("IntroMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Shown when the login dialog returns OK but VxSystem is still null.
        /// </summary>
        internal static string LoginMessage {
            get {
                return ResourceManager.GetString("LoginMessage", resourceCulture);
            }
        }
        
        internal static string MinSpecsMessage {
            get {
                return ResourceManager.GetString("MinSpecsMessage", resourceCulture);
            }
        }
        
        internal static string NetworkDriveError {
            get {
                return ResourceManager.GetString("NetworkDriveError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Prefixed directly to the saved file's path, with nothing between them.
        /// </summary>
        internal static string SaveSuccessfulMessage {
            get {
                return ResourceManager.GetString("SaveSuccessfulMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Description shown in the installation folder dialog.
        /// </summary>
        internal static string SelectFolderMessage {
            get {
                return ResourceManager.GetString("SelectFolderMessage", resourceCulture);
            }
        }
    }
}
