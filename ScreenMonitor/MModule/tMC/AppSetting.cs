using System.Configuration;
using ScreenMonitor.Common;

namespace ScreenMonitor.MModule.tMC
{
    /// <summary>
    /// The monitor's settings from the appSettings of App.config: the MQTT broker, the line shown
    /// and the scale tabs shown.
    /// </summary>
    public static class AppSetting
    {
        public static string IP
        {
            get { return ConfigurationManager.AppSettings["IP"]; }
        }

        public static int port
        {
            get { return int.Parse(ConfigurationManager.AppSettings["port"]); }
        }

        public static string uid
        {
            get { return ConfigurationManager.AppSettings["uid"]; }
        }

        public static string pwd
        {
            get { return ConfigurationManager.AppSettings["pwd"]; }
        }

        /// <summary>
        /// Line whose topics the monitor subscribes to.
        /// </summary>
        public static int LineNo
        {
            get { return int.Parse(ConfigurationManager.AppSettings["LineNo"]); }
        }

        public static MonitorScaleModel MonitorScale
        {
            get
            {
                return new MonitorScaleModel
                {
                    mainShow = ConfigurationManager.AppSettings["mainShow"],
                    rubberShow = ConfigurationManager.AppSettings["rubberShow"],
                    mixerShow = ConfigurationManager.AppSettings["mixerShow"],
                    tabShow = ConfigurationManager.AppSettings["tabShow"]
                };
            }
        }
    }
}
