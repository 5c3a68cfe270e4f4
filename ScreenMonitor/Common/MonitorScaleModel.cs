namespace ScreenMonitor.Common
{
    /// <summary>
    /// Which scale tabs a ccMonitorScales shows ("Y" shows a tab) and which one starts selected
    /// (tabShow "1" main, "2" rubber, "3" mixer).
    /// </summary>
    public class MonitorScaleModel
    {
        public string mainShow { get; set; }

        public string rubberShow { get; set; }

        public string mixerShow { get; set; }

        public string tabShow { get; set; }
    }
}
