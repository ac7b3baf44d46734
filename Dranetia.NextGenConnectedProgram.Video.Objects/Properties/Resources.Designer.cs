namespace Dranetia.NextGenConnectedProgram.Video.Objects.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dranetia.NextGenConnectedProgram.Video.Objects.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string AlarmPortToolTip {
            get {
                return ResourceManager.GetString("AlarmPortToolTip", resourceCulture);
            }
        }

        internal static string AnalyticEnabledToolTip {
            get {
                return ResourceManager.GetString("AnalyticEnabledToolTip", resourceCulture);
            }
        }

        internal static string LivePortToolTip {
            get {
                return ResourceManager.GetString("LivePortToolTip", resourceCulture);
            }
        }

        internal static string MotionEnabledToolTip {
            get {
                return ResourceManager.GetString("MotionEnabledToolTip", resourceCulture);
            }
        }

        internal static string DranetiaCamera {
            get {
                return ResourceManager.GetString("DranetiaCamera", resourceCulture);
            }
        }

        internal static string DranetiaCameraText {
            get {
                return ResourceManager.GetString("DranetiaCameraText", resourceCulture);
            }
        }

        internal static string DranetiaVideoCameraDescription {
            get {
                return ResourceManager.GetString("DranetiaVideoCameraDescription", resourceCulture);
            }
        }

        internal static string DranetiaVideoServer {
            get {
                return ResourceManager.GetString("DranetiaVideoServer", resourceCulture);
            }
        }

        internal static string DranetiaVideoServerDescription {
            get {
                return ResourceManager.GetString("DranetiaVideoServerDescription", resourceCulture);
            }
        }

        internal static string RemotePortToolTip {
            get {
                return ResourceManager.GetString("RemotePortToolTip", resourceCulture);
            }
        }

        internal static string SocketToolTip {
            get {
                return ResourceManager.GetString("SocketToolTip", resourceCulture);
            }
        }

        internal static string VideoCamera_HighBandwidth {
            get {
                return ResourceManager.GetString("VideoCamera_HighBandwidth", resourceCulture);
            }
        }

        internal static string VideoCamera_MotionEnabled {
            get {
                return ResourceManager.GetString("VideoCamera_MotionEnabled", resourceCulture);
            }
        }

        internal static string VideoCamera_Multicast {
            get {
                return ResourceManager.GetString("VideoCamera_Multicast", resourceCulture);
            }
        }

        internal static string VideoCamera_Socket {
            get {
                return ResourceManager.GetString("VideoCamera_Socket", resourceCulture);
            }
        }

        internal static string VideoCamera_Type {
            get {
                return ResourceManager.GetString("VideoCamera_Type", resourceCulture);
            }
        }

        internal static string VideoCamera_VxGuid {
            get {
                return ResourceManager.GetString("VideoCamera_VxGuid", resourceCulture);
            }
        }

        internal static string VideoProtocol {
            get {
                return ResourceManager.GetString("VideoProtocol", resourceCulture);
            }
        }

        internal static string VideoProtocolEnum {
            get {
                return ResourceManager.GetString("VideoProtocolEnum", resourceCulture);
            }
        }

        internal static string VideoServer_ServerType {
            get {
                return ResourceManager.GetString("VideoServer_ServerType", resourceCulture);
            }
        }

        internal static string VideoServer_SystemId {
            get {
                return ResourceManager.GetString("VideoServer_SystemId", resourceCulture);
            }
        }

        internal static string VxAudioToolTip {
            get {
                return ResourceManager.GetString("VxAudioToolTip", resourceCulture);
            }
        }

        internal static string VxCameraTypeToolTip {
            get {
                return ResourceManager.GetString("VxCameraTypeToolTip", resourceCulture);
            }
        }

        internal static string VxGuidToolTip {
            get {
                return ResourceManager.GetString("VxGuidToolTip", resourceCulture);
            }
        }

        internal static string VxHighOrLowBndwidthToolTip {
            get {
                return ResourceManager.GetString("VxHighOrLowBndwidthToolTip", resourceCulture);
            }
        }

        internal static string VxMulticastOrUnicastToolTip {
            get {
                return ResourceManager.GetString("VxMulticastOrUnicastToolTip", resourceCulture);
            }
        }
    }
}
