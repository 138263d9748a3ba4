// Stand-in for Borland.Studio.ToolsAPI (RAD Studio's managed Open Tools API): the static entry to
// the IDE's services. Only the members the RAD Studio plug-in calls; the RAD Studio stand-in
// bds.exe puts its services behind them (Install, visible to bds only).
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("bds")]

namespace Borland.Studio.ToolsAPI
{
    public static class BorlandIDE
    {
        private static IServiceProvider host;

        /// <summary>Called by the IDE (bds.exe) before it registers the plug-ins.</summary>
        internal static void Install(IServiceProvider services)
        {
            host = services;
        }

        /// <summary>The IDE service of the given interface type, or null when the IDE has none.</summary>
        public static object GetService(Type serviceType)
        {
            return host == null ? null : host.GetService(serviceType);
        }

        public static IOTAService OTAService
        {
            get { return GetService(typeof(IOTAService)) as IOTAService; }
        }

        public static IOTASplashScreenService SplashScreenService
        {
            get { return GetService(typeof(IOTASplashScreenService)) as IOTASplashScreenService; }
        }

        public static IOTAUIService UIService
        {
            get { return GetService(typeof(IOTAUIService)) as IOTAUIService; }
        }

        public static IOTAModuleServices ModuleServices
        {
            get { return GetService(typeof(IOTAModuleServices)) as IOTAModuleServices; }
        }
    }
}
