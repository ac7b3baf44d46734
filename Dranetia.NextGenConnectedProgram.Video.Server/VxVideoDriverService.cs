using System.Diagnostics;
using System.Globalization;
using SoftwareHouse.CrossFire.Server.VideoServerComponent;

namespace Dranetia.NextGenConnectedProgram.Video.Server
{
    /// <summary>
    /// Main server class that would be discovered by C-CURE Server process.
    /// </summary>
    public class VxVideoDriverService : VideoServerComponent
    {
		/// <summary>
		/// This switch controls every verbose Trace.WriteIf in the driver and is handed to
		/// Log.Start.
		/// </summary>
		public static readonly TraceSwitch DranetiaServerTraceSwitch = new TraceSwitch("Dranetia Server", "Dranetia.NextGenConnectedProgram.Video.Server");
        /// <summary>
        ///	The single public method which is responsible for instructing this
        ///	video server component to initialize itself each time the server is
        ///	started.  At minimum, the component should create its VideoObjectProcessor
        ///	and call the base class Connect() method.
        /// </summary>
        public override void Connect()
        {
            // Logging has to start before the processor is created so that its constructor and
            // Start can log.
            Log.Start(true, DranetiaServerTraceSwitch);

            // The processor must be assigned before base.Connect(), which expects it to exist.
            VideoPorcessor = new VxVideoObjectProcessor();
            base.Connect();
            Trace.WriteIf(DranetiaServerTraceSwitch.TraceVerbose, string.Format(CultureInfo.InvariantCulture, "Vx video driver initialized Successfully"));
        }

        /// <summary>
        ///	Gets the name of the windows service. For single instance service, this value is constant.
        ///	For multiple instance service, the value may be different for different process instance.
        /// </summary>
        public override string WindowsSerivceName
        {
            get
            {
                Trace.WriteLine("Get service name: " + Process.GetCurrentProcess().ProcessName);
                // The returned name is constant even though multiple instances are allowed. The
                // process name is only traced for diagnostics.
                return "Dranetia Vx CCURE Integration";
            }
        }

		/// <summary>
		///	Gets a boolean value indicating whether the video server must be run as a windows service.
		///	If the return value is true, C-CURE server will setup the video server component to run as a windows service.
		///	If the return value is false, C-CURE server will use .net remoting to activate the video server component.
		///	The default value is true.
		///	Note: If C-CURE 800 or older server connects to this video server component, C-CURE server will use .net remoting to activate it.
		/// </summary>
		/// <remarks>
		///	For a video server that is intended to run in standard C-CURE system environment, the value of this property should be set to True.
		///	It ensures that the video server component will be started as a background service.
		///	If system integrators would like to run this server in C-CURE integrated solution server, this value should remain as True.
		///	For a video server that is intended to run in an integrated solution as part of third-party software, this property should be set to False.
		///	C-CURE server will use .Net remoting to activate this video server component.
		///	When the third-party software starts, it loads video server component and ask it to start or shut down.
		/// </remarks>
		public override bool RunAsWindowsSerivce
		{
			// True makes C-CURE set this component up as a Windows service rather than activating
			// it over remoting.
			get { return true; }
		}

		/// <summary>
		///	Gets a value indicating whether this windows service can be installed with multiple instance.
		/// </summary>
		public override bool SupportMultipleInstance
		{
			// Allows several service instances, each of which has its own static connection cache.
			get { return true; }
		}
	}
}
