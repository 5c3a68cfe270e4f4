/*
 * Hosts one manual-operation panel for a single scale. The constructor stores the settings and the
 * three real-time value objects and takes the OPC server and the device channel whose LineNo
 * equals the MachineID. It also splits ScaleType into a master type (first character) and an
 * assistant type (second character). On load, ScaleNo decides which real-time object the panel
 * gets (1 host, 2 deputy, 3 liquid), while the scale type, MachineType and BlankingWay pick the
 * panel class. On unload, each panel that was created has its buttons switched off and is then
 * closed after a 200 ms pause.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using OPC.AutoWeighingSystem.Business.SystemConfig;

namespace OPC.AutoWeighingSystem
{
    /// <summary>
    /// 手动模式界面
    /// 配置界面是: Master、Slave单独布局
    /// </summary>
    public partial class ManualWindowEx : Window
    {
        #region 声明相关属性
        private SystemSetting systemSetting;

        /// <summary>
        /// One object per scale; Window_Loaded hands only the one matching ScaleNo to the panel it
        /// creates.
        /// </summary>
        private ScaleRealTimeNotify HostRealTimeValue;
        private ScaleRealTimeNotify DeputyRealTimeValue;
        private ScaleRealTimeNotify LiquidRealTimeValue;

        private String ScaleNo = string.Empty;
        private String MasterScaleType = string.Empty;  // 主秤工作方式
        private String AssistantScaleType = string.Empty;   // 副秤工作方式

        /// <summary>
        /// Both service references come from OPCSystemSetting in the constructor and are passed
        /// unchanged to whichever panel is created.
        /// </summary>
        private DeviceServiceEx.IOPCServer IOPCServer;
        private DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;

        /// <summary>
        /// Window_Loaded sets at most one of these seven fields; Window_Unloaded checks each for
        /// null and shuts down whichever exists.
        /// </summary>
        ucManualInterfaceP1Ex MI_P1;
        ucManualInterfaceP2Ex MI_P2;
        ucManualInterfaceP3Ex MI_P3;
        ucManualInterfaceL1Ex MI_L1;
        ucManualInterfaceL3Ex MI_L3;

        ucManualInterfaceP4Ex P4;
        ucManualInterfaceP5Ex P5;
        #endregion

        /// <summary>
        /// A null systemSetting or ScaleType throws inside this constructor, which has no catch, so
        /// the window is never shown.
        /// </summary>
        public ManualWindowEx(string scaleNo,SystemSetting systemSetting, 
                              ScaleRealTimeNotify HostRealTimeValue, 
                              ScaleRealTimeNotify DeputyRealTimeValue, 
                              ScaleRealTimeNotify LiquidRealTimeValue)
        {
            ScaleNo = scaleNo;
            InitializeComponent();

            // 加载服务
            IOPCServer = OPCSystemSetting.IOPCServer;
            // FirstOrDefault yields null when no channel line matches MachineID, and that null is
            // passed on to the panel. The parameter is read here because the field is assigned
            // only below.
            IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();

            this.systemSetting = systemSetting;
            this.HostRealTimeValue = HostRealTimeValue;
            this.DeputyRealTimeValue = DeputyRealTimeValue;
            this.LiquidRealTimeValue = LiquidRealTimeValue;

            // Example: "PL" gives master "P" and assistant "L". A value of "L" gives master "L"
            // and an empty assistant, which Window_Loaded treats as liquid for scale 2.
            MasterScaleType = systemSetting.ScaleType.Length >= 1 ? systemSetting.ScaleType[0].ToString() : string.Empty;
            AssistantScaleType = systemSetting.ScaleType.Length >= 2 ? systemSetting.ScaleType[1].ToString() : string.Empty;
        }

        #region 窗体事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                #region Master
                // Exactly one panel is created. It is chosen by scale number, scale type,
                // MachineType and, for powder, the scale's own BlankingWay character. Each panel
                // switches its buttons off right after it is added, so nothing starts in an active
                // state.
                if (ScaleNo == "1")
                {
                    // Any master type other than "P", including an empty one, falls through to the
                    // liquid panels.
                    if (MasterScaleType == "P")
                    {
                        // 层配料
                        if (systemSetting.MachineType == "2" || systemSetting.MachineType == "3")
                        {
                            // 减清空 加称系统清空
                            if (systemSetting.BlankingWay.Count() >= 1 && systemSetting.BlankingWay[0] == 'Y')
                            {
                                // A first BlankingWay character of 'Y' picks P4 over P1 for
                                // MachineType 2 or 3, and the length check keeps an empty
                                // BlankingWay on P1. Example: "YN" gives P4 here and P1 for scale
                                // 2.
                                P4 = new ucManualInterfaceP4Ex(IOPCServer, IDeviceChannel, systemSetting, HostRealTimeValue, ScaleNo);
                                GridMain.Children.Add(P4);
                                P4.Visibility = Visibility.Visible;
                                P4.OffButtonStatus();
                            }
                            else
                            {
                                MI_P1 = new ucManualInterfaceP1Ex(IOPCServer, IDeviceChannel, systemSetting, HostRealTimeValue, ScaleNo);
                                GridMain.Children.Add(MI_P1);
                                MI_P1.Visibility = Visibility.Visible;
                                MI_P1.OffButtonStatus();
                            }
                        }
                        else if (systemSetting.MachineType == "0") // 皮带机
                        {
                            // 减清空 加称系统清空
                            if (systemSetting.BlankingWay.Count() >= 1 && systemSetting.BlankingWay[0] == 'Y')
                            {
                                // For MachineType 0 the same 'Y' test picks P5 over P2.
                                P5 = new ucManualInterfaceP5Ex(IOPCServer, IDeviceChannel, systemSetting, HostRealTimeValue, ScaleNo);
                                GridMain.Children.Add(P5);
                                P5.Visibility = Visibility.Visible;
                                P5.OffButtonStatus();
                            }
                            else
                            {
                                MI_P2 = new ucManualInterfaceP2Ex(IOPCServer, IDeviceChannel, systemSetting, HostRealTimeValue, ScaleNo);
                                GridMain.Children.Add(MI_P2);
                                MI_P2.Visibility = Visibility.Visible;
                                MI_P2.OffButtonStatus();
                            }
                        }
                        else if (systemSetting.MachineType == "1") // 纸袋机
                        {
                            // MachineType 1 uses P3 whatever BlankingWay holds.
                            MI_P3 = new ucManualInterfaceP3Ex(IOPCServer, IDeviceChannel, systemSetting, HostRealTimeValue, ScaleNo);
                            GridMain.Children.Add(MI_P3);
                            MI_P3.Visibility = Visibility.Visible;
                            MI_P3.OffButtonStatus();
                        }
                    }
                    else
                    {
                        // MachineType 1 uses L3; every other value, including unknown ones, uses
                        // L1.
                        if (systemSetting.MachineType == "1")
                        {
                            MI_L3 = new ucManualInterfaceL3Ex(IOPCServer, IDeviceChannel, systemSetting, HostRealTimeValue, ScaleNo);
                            GridMain.Children.Add(MI_L3);
                            MI_L3.Visibility = Visibility.Visible;
                            MI_L3.OffButtonStatus();
                        }
                        else
                        {
                            MI_L1 = new ucManualInterfaceL1Ex(IOPCServer, IDeviceChannel, systemSetting, HostRealTimeValue, ScaleNo);
                            GridMain.Children.Add(MI_L1);
                            MI_L1.Visibility = Visibility.Visible;
                            MI_L1.OffButtonStatus();
                        }
                    }
                }
                #endregion

                #region Slave
                else if (ScaleNo == "2")
                {
                    // Same selection as scale 1, but fed with DeputyRealTimeValue and testing the
                    // second BlankingWay character.
                    if (AssistantScaleType == "P")
                    {
                        if (systemSetting.MachineType == "2" || systemSetting.MachineType == "3")
                        {
                            // 减清空 加称系统清空
                            if (systemSetting.BlankingWay.Count() >= 2 && systemSetting.BlankingWay[1] == 'Y')
                            {
                                // Needs at least two characters in BlankingWay, so a BlankingWay
                                // of "Y" alone leaves scale 2 on P1.
                                P4 = new ucManualInterfaceP4Ex(IOPCServer, IDeviceChannel, systemSetting, DeputyRealTimeValue, ScaleNo);
                                GridMain.Children.Add(P4);
                                P4.Visibility = Visibility.Visible;
                                P4.OffButtonStatus();
                            }
                            else
                            {
                                MI_P1 = new ucManualInterfaceP1Ex(IOPCServer, IDeviceChannel, systemSetting, DeputyRealTimeValue, ScaleNo);
                                GridMain.Children.Add(MI_P1);
                                MI_P1.Visibility = Visibility.Visible;
                                MI_P1.OffButtonStatus();
                            }
                        }
                        else if (systemSetting.MachineType == "0") // 移动称
                        {
                            // Unlike scale 1, MachineType 0 here always uses P2, and BlankingWay
                            // is not consulted.
                            MI_P2 = new ucManualInterfaceP2Ex(IOPCServer, IDeviceChannel, systemSetting, DeputyRealTimeValue, ScaleNo);
                            GridMain.Children.Add(MI_P2);
                            MI_P2.Visibility = Visibility.Visible;
                            MI_P2.OffButtonStatus();
                        }
                        else if (systemSetting.MachineType == "1") // 纸袋机
                        {
                            MI_P3 = new ucManualInterfaceP3Ex(IOPCServer, IDeviceChannel, systemSetting, DeputyRealTimeValue, ScaleNo);
                            GridMain.Children.Add(MI_P3);
                            MI_P3.Visibility = Visibility.Visible;
                            MI_P3.OffButtonStatus();
                        }
                    }
                    else
                    {
                        if (systemSetting.MachineType == "1")
                        {
                            MI_L3 = new ucManualInterfaceL3Ex(IOPCServer, IDeviceChannel, systemSetting, DeputyRealTimeValue, ScaleNo);
                            GridMain.Children.Add(MI_L3);
                            MI_L3.Visibility = Visibility.Visible;
                            MI_L3.OffButtonStatus();
                        }
                        else
                        {
                            MI_L1 = new ucManualInterfaceL1Ex(IOPCServer, IDeviceChannel, systemSetting, DeputyRealTimeValue, ScaleNo);
                            GridMain.Children.Add(MI_L1);
                            MI_L1.Visibility = Visibility.Visible;
                            MI_L1.OffButtonStatus();
                        }
                    }
                }
                #endregion

                #region 液料秤
                else if (ScaleNo == "3")
                {
                    // Scale 3 ignores both scale type strings and picks by MachineType alone, fed
                    // with LiquidRealTimeValue.
                    if (systemSetting.MachineType == "1")
                    {
                        MI_L3 = new ucManualInterfaceL3Ex(IOPCServer, IDeviceChannel, systemSetting, LiquidRealTimeValue, ScaleNo);
                        GridMain.Children.Add(MI_L3);
                        MI_L3.Visibility = Visibility.Visible;
                        MI_L3.OffButtonStatus();
                    }
                    else
                    {
                        MI_L1 = new ucManualInterfaceL1Ex(IOPCServer, IDeviceChannel, systemSetting, LiquidRealTimeValue, ScaleNo);
                        GridMain.Children.Add(MI_L1);
                        MI_L1.Visibility = Visibility.Visible;
                        MI_L1.OffButtonStatus();
                    }
                }
                #endregion

                // Also reached when ScaleNo is not "1", "2" or "3", or when MachineType matches no
                // branch. In that case no panel is added and only the title is set, for example "2
                // - Manual mode".
                Title = ScaleNo + " - Manual mode";
            }
            catch (Exception ex)
            {
                // Any panel added before the exception stays in GridMain; the message is shown to
                // the user rather than logged.
                MessageBox.Show(ex.Message);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                #region 
                // Each block switches the panel's buttons off, blocks the UI thread for 200 ms,
                // and only then calls Closed. An exception in any step skips the remaining panels
                // and is shown in a message box.
                if (MI_P1 != null)
                {
                    MI_P1.OffButtonStatus();
                    System.Threading.Thread.Sleep(200);

                    MI_P1.Closed();
                }

                if (MI_P2 != null)
                {
                    MI_P2.OffButtonStatus();
                    System.Threading.Thread.Sleep(200);

                    MI_P2.Closed();
                }

                if (MI_P3 != null)
                {
                    MI_P3.OffButtonStatus();
                    System.Threading.Thread.Sleep(200);

                    MI_P3.Closed();
                }

                if (MI_L1 != null)
                {
                    MI_L1.OffButtonStatus();
                    System.Threading.Thread.Sleep(200);

                    MI_L1.Closed();
                }

                if (MI_L3 != null)
                {
                    MI_L3.OffButtonStatus();
                    System.Threading.Thread.Sleep(200);

                    MI_L3.Closed();
                }

                if (P4 != null)
                {
                    P4.OffButtonStatus();
                    System.Threading.Thread.Sleep(200);

                    P4.Closed();
                }

                if (P5 != null)
                {
                    P5.OffButtonStatus();
                    System.Threading.Thread.Sleep(200);

                    P5.Closed();
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
