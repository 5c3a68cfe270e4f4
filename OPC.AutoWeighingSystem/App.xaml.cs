using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;
using ModbusInterface;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;

namespace OPC.AutoWeighingSystem
{
    /// <summary>
    /// The line controller's start: loads the line's settings, serves the Modbus interface, and on
    /// exit closes both it and the device service.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The line's settings, read from SystemSetting.xml beside the exe.
        /// </summary>
        public static SystemSetting SystemSetting;

        /// <summary>
        /// The Modbus TCP interface over the Fatek PLC (ModbusTcpIP / ModbusTcpPort in App.config);
        /// the main window fills its work-order list.
        /// </summary>
        public static ModbusTcpInf ModbusTcpInf;

        protected override void OnStartup(StartupEventArgs e)
        {
            SystemSetting = LoadSystemSetting(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemSetting.xml"));
            global::Common.Mtd.ScaleType = new string(SystemSetting.ScaleType);
            ModbusTcpInf = new ModbusTcpInf(0, "Fatek01");
            base.OnStartup(e);
        }

        /// <summary>
        /// XmlSerializer cannot read the rubberCheckModel dictionary: it is skipped there, and its
        /// RubberCheckModel elements are read one by one under their Key attribute.
        /// </summary>
        private static SystemSetting LoadSystemSetting(string path)
        {
            XDocument xd = XDocument.Load(path);
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            overrides.Add(typeof(SystemSetting), "rubberCheckModel", new XmlAttributes { XmlIgnore = true });
            SystemSetting systemSetting = (SystemSetting)new XmlSerializer(typeof(SystemSetting), overrides).Deserialize(xd.CreateReader());
            XmlSerializer xsRubber = new XmlSerializer(typeof(SystemSetting.RubberCheckModel));
            systemSetting.rubberCheckModel = xd.Root.Elements("rubberCheckModel").Elements("RubberCheckModel")
                .ToDictionary(x => (string)x.Attribute("Key"), x => (SystemSetting.RubberCheckModel)xsRubber.Deserialize(x.CreateReader()));
            return systemSetting;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ModbusTcpInf.Dispose();
            OPCSystemSetting.DisConnectServer();
            base.OnExit(e);
        }
    }
}
