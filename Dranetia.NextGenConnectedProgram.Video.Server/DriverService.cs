using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.ServiceProcess;
using System.Collections.Specialized;
using System.Configuration;
using System.Threading;

using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.Core;

namespace Dranetia.NextGenConnectedProgram.Video.Server
{
    /// <summary>
    /// Windows service that waits for the CrossFireServerComponentFramework service, connects to
    /// its server, then loads the video driver. All state changes run under _lockObject, so timer
    /// callbacks, the lost-communication handler and OnStart/OnStop never overlap.
    /// </summary>
    public class DriverService : ServiceBase
    {
        #region Class Members

        NameValueCollection _appSettings = null;
        VxVideoDriverService _driverInstance = null;
        ErrorLogger _traceLogger = null;
        Timer _commTimer = null;
        Timer _checkServiceTimer = null;
        private object _lockObject = new object();
        /// <summary>
        /// Set only after the driver has connected in StartProcess; it stops the connect timer from
        /// loading a second driver, and CleanUp clears it.
        /// </summary>
        private bool _loaded = false;

        #endregion

        #region Constructor

        public DriverService()
        {
            InitializeComponent();
        }

        #endregion

        #region Service Control

        protected override void OnStart(string[] args)
        {
            lock (_lockObject)
            {
                try
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Enter:  DriverService.OnStart()"));

                    _appSettings = ConfigurationManager.AppSettings;
                    if (_appSettings != null && _appSettings.Count > 0)
                    {
                        foreach (string key in _appSettings.AllKeys)
                        {
                            // Only the exact value "1" launches the debugger, and the key match is
                            // case-sensitive.
                            if (key.Equals("LaunchDebugger") && _appSettings[key].Equals("1"))
                            {
                                Debugger.Launch();
                            }
                        }
                    }

                    // Determine if the dependent service is running.  This is being done to
                    // address a race condition during system boot.  This service is dependent
                    // on the CFSCF service, but sometimes the service will actually successfully
                    // start before the CFSCF service.
                    bool isDependencyMissing = true;
                    ServiceController[] services = ServiceController.GetServices();
                    foreach (ServiceController service in services)
                    {
                        // The host service counts only if it is already Running; Starting or any
                        // other state is treated as missing, and the service stops itself.
                        if ((service.ServiceName == "CrossFireServerComponentFramework") &&
                             (service.Status == ServiceControllerStatus.Running))
                        {
                            isDependencyMissing = false;
                            break;
                        }
                    }
                    if (!isDependencyMissing)
                    {
                        // Attempt to continuously communicate with the CrossFire Server.  If not
                        // successful after 1 second, try again.
                         _commTimer = new Timer(ConnectToServer, null, 0, 1000);

                        // Create the Check Service Timer.  This is needed to address a condition
                        // where a shutdown command was given to the CFSCF and the remote service
                        // was unable to shutdown due to some failure causing its dependency on
                        // CFSCF to remain active.  In this case, the CFSCF service was restarted
                        // and never shutdown.  Polling every 30 seconds will hopefully address the
                        // issue.
                        _checkServiceTimer = new Timer(CheckCrossFireServer, null, 0, 30000);
                    }
                    // If service is not running, OnStop() has to be explicitly called here. Stop() alone will not call the OnStop().
                    // Call Stop() agiagin to work on all cases.
                    else
                    {
                        // The lock is re-entrant, so calling OnStop from inside it on the same
                        // thread does not deadlock.
                        OnStop();
                        Stop();
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions are only traced, so a failed start leaves the process running
                    // with whatever timers were already created.
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Exception:  DriverService.OnStart().  Exception Details: {0}", ex.Message));
                }
            }
        }

        protected override void OnStop()
        {
            lock (_lockObject)
            {
                try
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Enter:  DriverService.OnStop()"));
                    this.CleanUp(false);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Exception:  DriverService.OnStop().  Exception Details: {0}", ex.Message));
                }
            }
        }


        /// <summary>
        /// LostServerCommunication -
        /// A handler for when a server communication is lost
        /// </summary>
        /// <param name="sender">the object sending the message</param>
        /// <param name="e">any extra arguments</param>
        private void ClientServerConnection_LostServerCommunication(object sender, EventArgs e)
        {
            lock (_lockObject)
            {
                try
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Enter:  DriverService.ClientServerConnection_LostServerCommunication()"));

                    // Cleanup runs directly before Stop, so the driver and the connection are
                    // released even if Stop does not call OnStop.
                    OnStop();
                    Stop();

                }
                catch (Exception ex)
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Exception:  DriverService.ClientServerConnection_LostServerCommunication().  Exception Details: {0}", ex.Message));
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// TraceSwitchEventHandler -
        /// A handler to change a trace switch value dynaimcally
        /// </summary>
        /// <param name="assemblyName">the name of the assembly to inspect for the TraceSwitch</param>
        /// <param name="switchName">the name of the TraceSwitch to modify</param>
        /// <param name="level">the level to change the switch to</param>
        private void TraceSwitchEventHandler(string assemblyName, string switchName, int level)
        {
            try
            {
                if (this._driverInstance != null)
                {
                    Type driverType = this._driverInstance.GetType();

                    if (driverType.Assembly.FullName == assemblyName)
                    {
                        // Only static fields declared on the driver type itself are searched;
                        // switches on base types or other types are never changed.
                        foreach (FieldInfo fieldInfo in driverType.GetFields(BindingFlags.GetField | BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public ))
                        {
                            if (fieldInfo.FieldType == typeof(TraceSwitch))
                            {
                                TraceSwitch switchField = null;

                                try
                                {
                                    switchField = driverType.InvokeMember(fieldInfo.Name, BindingFlags.GetField | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, null, null) as TraceSwitch;
                                }
                                catch (Exception)
                                {
                                    throw;
                                }

                                // A switch is matched by DisplayName and not by field name; every
                                // matching static switch gets the new level.
                                if (switchField != null &&
                                    switchField.DisplayName == switchName)
                                {
                                    // The integer is cast without a range check, so a value
                                    // outside TraceLevel is stored as it is.
                                    switchField.Level = (System.Diagnostics.TraceLevel)level;
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Exception:  DriverService.TraceSwitchEventHandler().  Exception Details: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Timer Callback -
        /// A handler to continuously connect to the server until a connection is made
        /// </summary>
        /// <param name="state">the object sending the message</param>
        private void ConnectToServer(object state)
        {
            lock (_lockObject)
            {
                try
                {
                    // Checking _loaded first means a connect is never tried once the driver is
                    // loaded.
                    if (!_loaded && ClientServerConnection.Instance.ConnectToServer())
                    {
                        ClientServerConnection.Instance.HeartBeat = true;
                        // The handler is attached only on a connect that succeeds, and CleanUp
                        // detaches it, so it is not added twice across one load.
                        ClientServerConnection.LostServerCommunication += new EventHandler(this.ClientServerConnection_LostServerCommunication);

                        StartProcess();

                        // Kill the timer once the driver is loaded. A driver that failed to load is
                        // released with the connection, and the next tick tries again.
                        if (!_loaded)
                            CleanUp(true);
                        else if (_commTimer != null)
                        {
                            _commTimer.Dispose();
                            _commTimer = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Exception:  DriverService.ConnectToServer().  Exception Details: {0}", ex.Message));
                }
            }
        }


        private void CheckCrossFireServer(object state)
        {
            lock (_lockObject)
            {
                try
                {
                    bool isDependencyMissing = false;

                    ServiceController[] services = ServiceController.GetServices();
                    foreach (ServiceController service in services)
                    {
                        // If the host service is not installed at all, the flag stays false and
                        // this service keeps running.
                        if (service.ServiceName == "CrossFireServerComponentFramework")
                        {
                            if (service.Status != ServiceControllerStatus.Running)
                            {
                                isDependencyMissing = true;
                            }
                            break;
                        }
                    }

                    if (isDependencyMissing)
                    {
                        OnStop();
                        Stop();
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Exception:  DriverService.CheckCrossFireServer().  Exception Details: {0}", ex.Message));
                }
            }
        }


        /// <summary>
        /// StartProcess -
        /// A method to initialize a driver instance at the service level
        /// </summary>
        private void StartProcess()
        {
            lock (_lockObject)
            {
                try
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Enter:  DriverService.StartProcess()"));

                    // The logger's trace-level updates are sent to TraceSwitchEventHandler, which
                    // adjusts switches on the driver type. A retry after a failed load keeps the
                    // logger that CleanUp(true) left.
                    if (_traceLogger == null)
                    {
                        _traceLogger = new ErrorLogger(true);
                        _traceLogger.TraceLevelUpdatedEvent += new ErrorLoggerBase.TraceLevelUpdatedEventHandler(this.TraceSwitchEventHandler);
                    }
                    
                    _driverInstance = new VxVideoDriverService();
                    // _loaded is set only after Connect returns; if Connect throws, the flag stays
                    // false.
                    _driverInstance.Connect();

                    _loaded = true;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Exception:  DriverService.StartProcess().  Exception Details: {0}", ex.Message));
                }
            }
        }


        /// <summary>
        /// Cleanup Method -
        /// A method to dispose of members on shut down
        /// </summary>
        /// <param name="restart">indicator as to whether the shutting down as part of a restart or final shutdown</param>
        private void CleanUp(bool restart)
        {
            // Shut down the Driver
            if (_driverInstance != null)
            {
                // The driver shuts down before the server connection is disposed at the end of
                // this method.
                _driverInstance.Shutdown();
                _driverInstance = null;
            }

            // With restart true the timers and the logger are kept; only the driver and the
            // connection are torn down.
            if (!restart)
            {
                // Dispose of the trace logger
                if (_traceLogger != null)
                {
                    _traceLogger.TraceLevelUpdatedEvent -= new ErrorLoggerBase.TraceLevelUpdatedEventHandler(this.TraceSwitchEventHandler);
                    _traceLogger.Dispose();
                }

                // Kill the connection timer if it's still active
                if (this._commTimer != null)
                {
                    _commTimer.Dispose();
                    _commTimer = null;
                }

                // Kill the check service timer
                if (this._checkServiceTimer != null)
                {
                    _checkServiceTimer.Dispose();
                    _checkServiceTimer = null;
                }
            }

            _loaded = false;

            // Unsubscribe from Lost Server communication event
            ClientServerConnection.LostServerCommunication -= new EventHandler(this.ClientServerConnection_LostServerCommunication);

            // Close the Connection to the Server
            ClientServerConnection.Instance.Dispose();
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
                this.ServiceName = "Dranetia Vx CCURE Integration";
        }
        #endregion
    }
}
