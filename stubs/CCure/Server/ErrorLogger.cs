// Stand-in for the C-CURE 9000 server error logger (the host is not available here).
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using SoftwareHouse.CrossFire.Server.VideoServerComponent;

namespace SoftwareHouse.CrossFire.Common.Core
{
    public abstract class ErrorLoggerBase : IDisposable
    {
        public delegate void TraceLevelUpdatedEventHandler(string assemblyName, string switchName, int level);

        public event TraceLevelUpdatedEventHandler TraceLevelUpdatedEvent;

        protected void OnTraceLevelUpdated(string assemblyName, string switchName, int level)
        {
            TraceLevelUpdatedEvent?.Invoke(assemblyName, switchName, level);
        }

        public virtual void Dispose()
        {
        }
    }

    // The host's request "trace LEVEL SWITCH NAME" sets a trace switch of the assembly that made the logger.
    public class ErrorLogger : ErrorLoggerBase
    {
        readonly string _assemblyName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ErrorLogger(bool traceRequests)
        {
            _assemblyName = Assembly.GetCallingAssembly().FullName;
            if (traceRequests)
                HostRequests.Subscribe(OnRequest);
        }

        void OnRequest(string[] request)
        {
            if (request[0] == "trace")
                OnTraceLevelUpdated(_assemblyName, string.Join(" ", request.Skip(2)), int.Parse(request[1]));
        }

        public override void Dispose()
        {
            HostRequests.Unsubscribe(OnRequest);
        }
    }
}
