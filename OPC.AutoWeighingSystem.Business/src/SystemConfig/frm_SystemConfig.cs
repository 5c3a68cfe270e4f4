/*
 * Shows, edits and writes back the controller parameters of one line's weighing and mixing
 * equipment, with one tab and grid per device group and an other-settings group that is always
 * present. The constructor takes the line's channel from the shared device service. InitLoad then
 * creates a group for each configured piece of equipment, attaching its read and write completion
 * handlers before ShowConfig builds the SystemConfig list and requests the first read. Read
 * replies are divided by ten to the power of DecimalDigit into those lists, and SetDgvDataSource
 * rebinds the grid on its own thread and archives the table through B_Config once the group is in
 * ltReadBack. Save, restore and defaults act on the selected tab: they scale the grid values back
 * to whole numbers and write them, and every write completion starts a reread. Control texts, grid
 * headers, menus and status labels come from a word table keyed by control name, and menu items
 * with a Tag are hidden unless a permission matches.
 */
using AutoScale.BLL.AWS;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using UserAuthority.Model;
using AutoScale.BLL;
using Common;
using NetRsDevice;
using LogType = Common.Log.LogType;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 设备参数设置
    /// </summary>
    public partial class frm_SystemConfig : Form
    {
        /// <summary>
        /// 设置系统参数
        /// </summary>
        private SystemSetting systemSetting;

        #region OPC
        #region 主/副/液/胶料秤 混炼机OPC

        /// <summary>
        /// Group fields stay null for equipment that is not configured, because InitLoad creates
        /// only the groups whose tabs it keeps.
        /// </summary>
        private IOPCServer IOPCServer;
        /// <summary>
        /// Channel whose LineNo matches the machine ID. Its Name prefixes every group name passed
        /// to ExistGroup and RemoveGroup, and its ListItems give ShowConfig the item definitions
        /// for each group.
        /// </summary>
        private Channel<Group<Item>> IDeviceChannel;

        /// <summary>
        /// Main scale group. It is created on every opening without any equipment check, so
        /// GetSystemParameter and SaveSystemParameter can use it whenever InitLoad got past its
        /// creation.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigMain;
        /// <summary>
        /// Assistant scale group, created only when ScaleType has at least two characters.
        /// GetSystemParameter and SaveSystemParameter dereference it without a null check, so they
        /// may be called for "IOConfig_Assistant" only when the group exists.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigAssistant;
        /// <summary>
        /// Liquid scale group, created only when ScaleType has at least three characters.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigLiquid;
        /// <summary>
        /// Rubber scale group, created only when RubberScaleExist is true.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigRubber;
        /// <summary>
        /// Mixer group, created only when UseAutomaticControl is true.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigBanbury;
        /// <summary>
        /// High/low mixer group, created only when UseHighMixerControl is true.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigHighLowMixer;

        #endregion

        /*加料顺序参数群组*/
        private IOPCGroup IOPCGroupIOConfigOther;
        #endregion

        /// <summary>
        /// Each list backs one grid. It is cleared and refilled by ShowConfig, and its Value
        /// members are overwritten by the read handlers.
        /// </summary>
        private List<SystemConfig> listIOConfigMain = new List<SystemConfig>();
        /// <summary>
        /// Client handles, as strings, of main-scale items whose type contains "_C" after the first
        /// character.
        /// </summary>
        private List<string> ltMC = new List<string>();
        /// <summary>
        /// Rows for dgvA. ShowConfig filters them by AssistantScaleType, MachineType,
        /// liquidMSection and the second BlankingWay character.
        /// </summary>
        private List<SystemConfig> listIOConfigAssistant = new List<SystemConfig>();
        /// <summary>
        /// Same as ltMC, for the assistant scale.
        /// </summary>
        private List<string> ltAC = new List<string>();
        /// <summary>
        /// Rows for dgvL. Every item of the liquid group is listed, with no type filter.
        /// </summary>
        private List<SystemConfig> listIOConfigLiquid = new List<SystemConfig>();
        /// <summary>
        /// Rows for dgvR, built from every item of the rubber group.
        /// </summary>
        private List<SystemConfig> listIOConfigRubber = new List<SystemConfig>();
        /// <summary>
        /// Rows for dgvB, built from every item of the mixer group.
        /// </summary>
        private List<SystemConfig> listIOConfigBanbury = new List<SystemConfig>();
        /// <summary>
        /// Rows for dgvHighMxier, built from every item of the high/low mixer group.
        /// </summary>
        private List<SystemConfig> listIOConfigHighLowMixer = new List<SystemConfig>();
        /// <summary>
        /// Rows for dgvOther. Its SystemConfig objects never get an ItemName assigned.
        /// </summary>
        private List<SystemConfig> LtOther = new List<SystemConfig>();
        /// <summary>
        /// Word table for this form, looked up by ControlName to get ControlText. It serves both
        /// control texts and item captions.
        /// </summary>
        private DataTable dtLang=new DataTable();
        /// <summary>
        /// Stay empty when ScaleType has too few characters. An empty type is treated like any
        /// value other than "L" in ShowConfig.
        /// </summary>
        private string MasterScaleType = string.Empty, AssistantScaleType = string.Empty;
        #region 存档
        /// <summary>
        /// Archive store. Each tab uses one fixed key in every call: "Main Scale", "Assistant
        /// Scale", "Liquid Scale", "Rubber Scale", "Mixer", "HLMixer" and "Other". SetDgvDataSource
        /// saves under that key, and Save, restore and defaults read or update under it. A key
        /// changed in one place must therefore change in all of them.
        /// </summary>
        private B_Config bc = new B_Config();

        /// <summary>
        /// 主磅存档，复归
        /// </summary>
        DataTable dtMS = new DataTable();

        /// <summary>
        /// 副磅存档，复归
        /// </summary>
        DataTable dtAS = new DataTable();

        /// <summary>
        /// 液磅存档，复归
        /// </summary>
        DataTable dtLS = new DataTable();

        /// <summary>
        /// 胶料秤存档，复归
        /// </summary>
        DataTable dtRS = new DataTable();

        /// <summary>
        /// 密炼机存档，复归
        /// </summary>
        DataTable dtIM = new DataTable();

        /// <summary>
        /// 高低速混合机存档，复归
        /// </summary>
        DataTable dtMR = new DataTable();

        /// <summary>
        /// 其他存档，复归
        /// </summary>
        DataTable dtOt = new DataTable();

        /// <summary>
        /// 已发出读取的参数组：其表格中为控制器读回的值时才存档，ShowConfig 先绑定的零值不存档
        /// </summary>
        private List<string> ltReadBack = new List<string>();

        #endregion

        /// <summary>
        /// 权限项
        /// </summary>
        public List<AuthModel> listAuthModel = null;
        #region 构造函数

        /// <summary>
        /// Builds only the controls. No server, channel or group is set, so no grid receives data.
        /// </summary>
        public frm_SystemConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor used for live data. Every field InitLoad reads (server, channel,
        /// systemSetting and the two scale type strings) is assigned before InitLoad is called, and
        /// that order must be kept when adding fields.
        /// </summary>
        public frm_SystemConfig(SystemSetting systemSetting)
        {
            InitializeComponent();
            // The server object is shared through OPCSystemSetting. This form only adds and
            // removes its own groups on it.
            IOPCServer = OPCSystemSetting.IOPCServer;
            // FirstOrDefault yields null when no line's LineNo equals the MachineID text. InitLoad
            // then throws on IDeviceChannel.Name, its catch logs the error, and every grid stays
            // empty.
            IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();
            // The channel lookup above used the parameter. From here on, InitLoad and ShowConfig
            // read ScaleType, the equipment flags, MachineType, liquidMSection and BlankingWay
            // from this field.
            this.systemSetting = systemSetting;
            // Each character of ScaleType stands for one scale: the first for the main scale, the
            // second for the assistant, a third for the liquid scale. ShowConfig compares these
            // characters against "L" to pick which items a scale shows.
            MasterScaleType = systemSetting.ScaleType.Length != 0 ? systemSetting.ScaleType[0].ToString() : string.Empty;
            // Example: ScaleType "AL" gives MasterScaleType "A" and AssistantScaleType "L". In
            // ShowConfig the main scale then uses the non-"L" filter and the assistant scale uses
            // the "L" filter.
            AssistantScaleType = systemSetting.ScaleType.Length > 1 ? systemSetting.ScaleType[1] + "" : string.Empty;
            // InitLoad runs inside the constructor, so the groups exist and their first reads are
            // already requested before Load applies permissions.
            InitLoad();
        }
        #endregion

        #region 窗体加载方法
        /// <summary>
        /// Sets up the groups in a fixed order: main, assistant, liquid, rubber, mixer, high/low
        /// mixer, other. Each one follows the same steps: remove a leftover group of that name,
        /// create the group, attach both completion handlers, then call ShowConfig. A single try
        /// covers all of them, so an exception in one group skips every later group and the tab
        /// removal at the end, and is only logged.
        /// </summary>
        private void InitLoad()
        {
            try
            {
                /*加载语言，及控件自动换行*/
                SetLanguage();
                // A group left under the same channel-prefixed name is removed before it is
                // recreated. If RemoveGroup returns false, the group field stays null, no read is
                // issued and this tab stays empty.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Main"))
                {
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Main"))
                    {
                        // CreateGroup is given the channel and the bare group name. ExistGroup and
                        // RemoveGroup are always given the channel name, an underscore and the
                        // group name.
                        IOPCGroupIOConfigMain = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Main", null);
                        // The completion handlers must be attached before ShowConfig, because
                        // ShowConfig ends by issuing the first read. If they were attached
                        // afterwards, that reply could arrive with no handler.
                        IOPCGroupIOConfigMain.AsyncReadComplete += IOPCGroupIOConfigMain_AsyncReadComplete;
                        IOPCGroupIOConfigMain.AsyncWriteComplete += IOPCGroupIOConfigMain_AsyncWriteComplete;
                        ShowConfig(IDeviceChannel, "IOConfig_Main");
                    }
                }
                else
                {
                    // With no leftover group, the group is created directly, in the same
                    // handler-then-ShowConfig order as above.
                    IOPCGroupIOConfigMain = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Main", null);
                    IOPCGroupIOConfigMain.AsyncReadComplete += IOPCGroupIOConfigMain_AsyncReadComplete;
                    IOPCGroupIOConfigMain.AsyncWriteComplete += IOPCGroupIOConfigMain_AsyncWriteComplete;
                    // 主磅
                    ShowConfig(IDeviceChannel, "IOConfig_Main");
                }

                // The assistant group is created only when ScaleType has a second character.
                // Otherwise IOPCGroupIOConfigAssistant stays null and tabPage2 is removed further
                // down.
                if (systemSetting.ScaleType.Length > 1)
                {
                    // Same remove-then-create steps as the main group, under the assistant group's
                    // name.
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Assistant"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Assistant"))
                        {
                            IOPCGroupIOConfigAssistant = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Assistant", null);
                            IOPCGroupIOConfigAssistant.AsyncReadComplete += IOPCGroupIOConfigAssistant_AsyncReadComplete;
                            IOPCGroupIOConfigAssistant.AsyncWriteComplete += IOPCGroupIOConfigAssistant_AsyncWriteComplete;
                            // 副磅
                            ShowConfig(IDeviceChannel, "IOConfig_Assistant");
                        }
                    }
                    else
                    {
                        IOPCGroupIOConfigAssistant = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Assistant", null);
                        IOPCGroupIOConfigAssistant.AsyncReadComplete += IOPCGroupIOConfigAssistant_AsyncReadComplete;
                        IOPCGroupIOConfigAssistant.AsyncWriteComplete += IOPCGroupIOConfigAssistant_AsyncWriteComplete;
                        // 副磅
                        ShowConfig(IDeviceChannel, "IOConfig_Assistant");
                    }
                }

                // The liquid group needs a third ScaleType character.
                if (systemSetting.ScaleType.Length > 2)
                {
                    // Same remove-then-create steps, for the liquid group.
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Liquid"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Liquid"))
                        {
                            IOPCGroupIOConfigLiquid = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Liquid", null);
                            IOPCGroupIOConfigLiquid.AsyncReadComplete += IOPCGroupIOConfigLiquid_AsyncReadComplete;
                            IOPCGroupIOConfigLiquid.AsyncWriteComplete += IOPCGroupIOConfigLiquid_AsyncWriteComplete;
                            // 液磅
                            ShowConfig(IDeviceChannel, "IOConfig_Liquid");
                        }

                    }
                    else
                    {
                        IOPCGroupIOConfigLiquid = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Liquid", null);
                        IOPCGroupIOConfigLiquid.AsyncReadComplete += IOPCGroupIOConfigLiquid_AsyncReadComplete;
                        IOPCGroupIOConfigLiquid.AsyncWriteComplete += IOPCGroupIOConfigLiquid_AsyncWriteComplete;
                        // 液磅
                        ShowConfig(IDeviceChannel, "IOConfig_Liquid");
                    }
                    
                }

                // When RubberScaleExist is false, IOPCGroupIOConfigRubber stays null and
                // ShowConfig never runs for the rubber group.
                if (!systemSetting.RubberScaleExist)
                {
                    // With Parent set to null the page leaves tabControl1. The matching case in
                    // the save and restore handlers can then never be selected, which matters
                    // because this group is never created.
                    tabPage4.Parent = null;
                }
                else
                {
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Rubber"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Rubber"))
                        {
                            IOPCGroupIOConfigRubber = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Rubber", null);
                            IOPCGroupIOConfigRubber.AsyncReadComplete += IOPCGroupIOConfigRubber_AsyncReadComplete;
                            IOPCGroupIOConfigRubber.AsyncWriteComplete += IOPCGroupIOConfigRubber_AsyncWriteComplete;
                            // 胶料秤
                            ShowConfig(IDeviceChannel, "IOConfig_Rubber");
                        }
                    }
                    else
                    {
                        IOPCGroupIOConfigRubber = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Rubber", null);
                        IOPCGroupIOConfigRubber.AsyncReadComplete += IOPCGroupIOConfigRubber_AsyncReadComplete;
                        IOPCGroupIOConfigRubber.AsyncWriteComplete += IOPCGroupIOConfigRubber_AsyncWriteComplete;
                        // 胶料秤
                        ShowConfig(IDeviceChannel, "IOConfig_Rubber");
                    }
                    
                }
                
                // UseAutomaticControl decides the mixer tab. When it is false, tabPage5 is
                // detached and IOPCGroupIOConfigBanbury stays null.
                if (!systemSetting.UseAutomaticControl)
                {
                    tabPage5.Parent = null;
                }
                else
                {
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Banbury"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Banbury"))
                        {
                            IOPCGroupIOConfigBanbury = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Banbury", null);
                            IOPCGroupIOConfigBanbury.AsyncReadComplete += IOPCGroupIOConfigBanbury_AsyncReadComplete;
                            IOPCGroupIOConfigBanbury.AsyncWriteComplete += IOPCGroupIOConfigBanbury_AsyncWriteComplete;
                            // 密炼机
                            ShowConfig(IDeviceChannel, "IOConfig_Banbury");
                        }

                    }
                    else
                    {
                        IOPCGroupIOConfigBanbury = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Banbury", null);
                        IOPCGroupIOConfigBanbury.AsyncReadComplete += IOPCGroupIOConfigBanbury_AsyncReadComplete;
                        IOPCGroupIOConfigBanbury.AsyncWriteComplete += IOPCGroupIOConfigBanbury_AsyncWriteComplete;
                        // 密炼机
                        ShowConfig(IDeviceChannel, "IOConfig_Banbury");
                    }
                    
                }
                
                // UseHighMixerControl decides the high/low mixer tab in the same way, through
                // tabHLMixer and IOPCGroupIOConfigHighLowMixer.
                if (!systemSetting.UseHighMixerControl)
                {
                    tabHLMixer.Parent = null;
                }
                else
                {
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_HighLowMixer"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_HighLowMixer"))
                        {
                            IOPCGroupIOConfigHighLowMixer = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_HighLowMixer", null);
                            IOPCGroupIOConfigHighLowMixer.AsyncReadComplete += IOPCGroupIOConfigHighLowMixer_AsyncReadComplete;
                            IOPCGroupIOConfigHighLowMixer.AsyncWriteComplete += IOPCGroupIOConfigHighLowMixer_AsyncWriteComplete;
                            // 高低速混合机
                            ShowConfig(IDeviceChannel, "IOConfig_HighLowMixer");
                        }

                    }
                    else
                    {
                        IOPCGroupIOConfigHighLowMixer = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_HighLowMixer", null);
                        IOPCGroupIOConfigHighLowMixer.AsyncReadComplete += IOPCGroupIOConfigHighLowMixer_AsyncReadComplete;
                        IOPCGroupIOConfigHighLowMixer.AsyncWriteComplete += IOPCGroupIOConfigHighLowMixer_AsyncWriteComplete;
                        // 高低速混合机
                        ShowConfig(IDeviceChannel, "IOConfig_HighLowMixer");
                    }
                }
                // The other-settings group is always created, whatever the equipment settings say.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_"+ "IOConfig_Other"))
                {
                    // If the leftover other-settings group cannot be removed,
                    // IOPCGroupIOConfigOther stays null and the other-settings grid stays empty.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Other"))
                    {
                        IOPCGroupIOConfigOther = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Other", null);
                        IOPCGroupIOConfigOther.AsyncReadComplete += IOPCGroupIOConfigOther_AsyncReadComplete;
                        IOPCGroupIOConfigOther.AsyncWriteComplete += IOPCGroupIOConfigOther_AsyncWriteComplete;
                        // 其他
                        ShowConfig(IDeviceChannel, "IOConfig_Other");
                    }
                }
                else
                {
                    IOPCGroupIOConfigOther = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Other", null);
                    IOPCGroupIOConfigOther.AsyncReadComplete += IOPCGroupIOConfigOther_AsyncReadComplete;
                    IOPCGroupIOConfigOther.AsyncWriteComplete += IOPCGroupIOConfigOther_AsyncWriteComplete;
                    // 其他
                    ShowConfig(IDeviceChannel, "IOConfig_Other");
                }


                // Tabs are removed only after all groups are set up. One scale type hides the
                // assistant and liquid tabs, and two types hide only the liquid tab.
                switch (systemSetting.ScaleType.Length)
                {
                    // A ScaleType of length 0, or of 3 or more, falls to default and both pages
                    // stay.
                    case 1:
                        this.tabPage2.Parent = null;
                        this.tabPage3.Parent = null;
                        break;
                    case 2:
                        this.tabPage3.Parent = null;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The form still opens after a logged failure, showing whichever grids were filled
                // before it.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion

        #region  密炼机OPC ReadComplete、WriteComplete
        /// <summary>
        /// Every write completion rereads the group, whatever the write reported. ItemValues and
        /// requestHandle are not used here; the reread reply alone decides what the grid shows.
        /// </summary>
        private void IOPCGroupIOConfigBanbury_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_Banbury");
        }

        /// <summary>
        /// Runs on the thread the device service raises it on. Values go into the shared
        /// SystemConfig objects on that thread, and only the rebinding is moved to the UI thread by
        /// SetDgvDataSource.
        /// </summary>
        private void IOPCGroupIOConfigBanbury_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // One failed or bad-quality item discards the whole reply, and the grid keeps its
                // previous values. Quality is lower-cased so "Bad" and "BAD" also match. The same
                // rule is repeated in every read handler.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    // Each row is searched for in the reply, so the work grows with rows times
                    // items. The break keeps the first reply item with the row's handle if that
                    // handle appears twice.
                    foreach (SystemConfig ls in listIOConfigBanbury)
                    {
                        foreach (var item in ItemValues)
                        {
                            // Replies are matched to rows by ClientHandle only. A row with no
                            // matching item keeps its old value, which is 0 right after
                            // ShowConfig.
                            if (ls.ClientHandle == item.ClientHandle)
                            {
                                // The controller holds each parameter as a whole number scaled by
                                // ten to the power of DecimalDigit, so dividing restores the
                                // decimal. For example, raw 1234 with DecimalDigit 2 shows as
                                // 12.34. With DecimalDigit 0 the divisor is 1 and the value is
                                // unchanged.
                                ls.Value = item.DecimalValue / Math.Pow(10, ls.DecimalDigit);
                                break;
                            }
                        }
                    }
                    // ShowConfig marked this group in ltReadBack before requesting the read, so
                    // each accepted reply is archived as well as shown.
                    SetDgvDataSource(listIOConfigBanbury, "IOConfig_Banbury");
                }
            }
            catch (Exception ex)
            {
                // A failure while scaling or binding is only logged, and the grid keeps what it
                // showed before.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion

        #region 高低速混合机OPC ReadComplete、WriteComplete
        /// <summary>
        /// Writes to the high/low mixer group are followed by a reread, as for every group.
        /// </summary>
        private void IOPCGroupIOConfigHighLowMixer_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            this.GetSystemParameter("IOConfig_HighLowMixer");
        }

        /// <summary>
        /// Same acceptance rule and handle matching as the mixer handler, applied to
        /// listIOConfigHighLowMixer.
        /// </summary>
        private void IOPCGroupIOConfigHighLowMixer_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    foreach (SystemConfig ls in listIOConfigHighLowMixer)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ls.ClientHandle == item.ClientHandle)
                            {
                                // Example: raw 250 with DecimalDigit 1 shows as 25.
                                ls.Value = item.DecimalValue / Math.Pow(10, ls.DecimalDigit);
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfigHighLowMixer, "IOConfig_HighLowMixer");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion

        #region  胶料秤OPC ReadComplete、WriteComplete
        /// <summary>
        /// A completed rubber scale write triggers a reread of the rubber group.
        /// </summary>
        private void IOPCGroupIOConfigRubber_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_Rubber");
        }

        private void IOPCGroupIOConfigRubber_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    foreach (SystemConfig ls in listIOConfigRubber)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ls.ClientHandle == item.ClientHandle)
                            {
                                // Example: raw 7 with DecimalDigit 3 shows as 0.007.
                                ls.Value = item.DecimalValue / Math.Pow(10, ls.DecimalDigit);
                                break;
                            }
                        }
                    }
                    // The reread refreshes dgvR and archives the table under "Rubber Scale".
                    SetDgvDataSource(listIOConfigRubber, "IOConfig_Rubber");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        #endregion

        #region  液磅OPC ReadComplete、WriteComplete
        /// <summary>
        /// Liquid writes are followed by a reread of the liquid group.
        /// </summary>
        private void IOPCGroupIOConfigLiquid_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_Liquid");
        }

        private void IOPCGroupIOConfigLiquid_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    foreach (SystemConfig ls in listIOConfigLiquid)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ls.ClientHandle == item.ClientHandle)
                            {
                                // Example: raw 1500 with DecimalDigit 0 shows as 1500, since the
                                // divisor is 1.
                                ls.Value = item.DecimalValue / Math.Pow(10, ls.DecimalDigit);
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfigLiquid, "IOConfig_Liquid");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion

        #region  辅磅OPC ReadComplete、WriteComplete
        /// <summary>
        /// Assistant writes are followed by a reread of the assistant group.
        /// </summary>
        private void IOPCGroupIOConfigAssistant_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_Assistant");
        }

        private void IOPCGroupIOConfigAssistant_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    foreach (SystemConfig ls in listIOConfigAssistant)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ls.ClientHandle == item.ClientHandle)
                            {
                                // Example: raw 45 with DecimalDigit 2 shows as 0.45.
                                ls.Value = item.DecimalValue / Math.Pow(10, ls.DecimalDigit);
                                break;
                            }
                        }
                    }
                    // Items filtered out in ShowConfig have no entry in listIOConfigAssistant, so
                    // reply items for them are ignored.
                    SetDgvDataSource(listIOConfigAssistant, "IOConfig_Assistant");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        #endregion

        #region  主磅OPC ReadComplete、WriteComplete
        /// <summary>
        /// Each write completion triggers a fresh read. The grid then shows the values the
        /// controller actually holds, and SetDgvDataSource archives them when no archive exists yet.
        /// </summary>
        private void IOPCGroupIOConfigMain_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_Main");
        }

        private void IOPCGroupIOConfigMain_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // An empty reply array passes this check. It updates no row, but the current
                // values are still rebound and archived.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    // Only rows that survived the type and blanking-way filters are updated. Reply
                    // items for filtered-out items find no row and are dropped.
                    foreach (SystemConfig ls in listIOConfigMain)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ls.ClientHandle == item.ClientHandle)
                            {
                                ls.Value = item.DecimalValue / Math.Pow(10, ls.DecimalDigit);
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfigMain, "IOConfig_Main");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion

        #region  地址参数设置OPC 其他ReadComplete、WriteComplete
        /// <summary>
        /// A completed write of the other settings rereads them, and the reply is archived under
        /// "Other".
        /// </summary>
        private void IOPCGroupIOConfigOther_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_Other");
        }

        private void IOPCGroupIOConfigOther_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    foreach (SystemConfig ls in LtOther)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ls.ClientHandle == item.ClientHandle)
                            {
                                // Same scaling as the equipment groups: raw 30 with DecimalDigit 1
                                // shows as 3.
                                ls.Value = item.DecimalValue / Math.Pow(10, ls.DecimalDigit);
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(LtOther, "IOConfig_Other");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion

        /// <summary>
        /// 允许读
        /// </summary>
        /// <param name="groupName"></param>
        private void GetSystemParameter(string groupName)
        {
            // Starts an asynchronous read of the named group and returns at once. The values
            // arrive later through that group's AsyncReadComplete handler, not through this
            // method. A name with no case does nothing, and a group field that is still null
            // throws inside DoWork, where the exception is only logged.
            try
            {
                // The read is started from a worker thread, so completions arrive off the UI
                // thread. SetDgvDataSource handles that with Invoke.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            switch (groupName)
                            {
                                //主磅参数读取
                                case "IOConfig_Main":
                                    // The read is requested with null items and the device group's
                                    // TransactionID. The completion handler matches whatever comes
                                    // back by ClientHandle.
                                    this.IOPCGroupIOConfigMain.AsyncRead(null, IOPCGroupIOConfigMain.DeviceGroup.TransactionID);
                                    break;
                                //副磅参数读取
                                case "IOConfig_Assistant":
                                    this.IOPCGroupIOConfigAssistant.AsyncRead(null, IOPCGroupIOConfigAssistant.DeviceGroup.TransactionID);
                                    break;
                                //液磅参数读取
                                case "IOConfig_Liquid":
                                    this.IOPCGroupIOConfigLiquid.AsyncRead(null, IOPCGroupIOConfigLiquid.DeviceGroup.TransactionID);
                                    break;
                                //胶料秤参数读取
                                case "IOConfig_Rubber":
                                    this.IOPCGroupIOConfigRubber.AsyncRead(null, IOPCGroupIOConfigRubber.DeviceGroup.TransactionID);
                                    break;
                                //密炼机参数读取
                                case "IOConfig_Banbury":
                                    this.IOPCGroupIOConfigBanbury.AsyncRead(null, IOPCGroupIOConfigBanbury.DeviceGroup.TransactionID);
                                    break;
                                case "IOConfig_HighLowMixer":
                                    this.IOPCGroupIOConfigHighLowMixer.AsyncRead(null, IOPCGroupIOConfigHighLowMixer.DeviceGroup.TransactionID);
                                    break;
                                /*加料顺序读取*/
                                case "IOConfig_Other":
                                    this.IOPCGroupIOConfigOther.AsyncRead(null, IOPCGroupIOConfigOther.DeviceGroup.TransactionID);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
                        }
                    };

                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };

                    // RunWorkerAsync does not wait for DoWork, so ShowConfig and the write
                    // handlers continue without waiting for the read request.
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Only an error while setting up the worker lands here. Errors inside the read
                // itself are caught in DoWork.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        /// <summary>
        /// 绑定数据源到DataGridView中
        /// </summary>
        /// <param name="listConfig">绑定DataGridView的数据源</param>
        /// <param name="groupName">绑定和DataGridView对应IO组</param>
        private void SetDgvDataSource(List<SystemConfig> listConfig, string groupName)
        {
            // Called from ShowConfig on the creating thread and from the read handlers on device
            // threads. The grid's InvokeRequired decides whether the method re-enters itself
            // through Invoke.
            try
            {
                // With an empty list the grid keeps its old source and nothing is archived.
                if (listConfig.Count <= 0) return;
                // isReadBack is computed before the thread check. The Invoke branch discards it,
                // and the re-entered call computes it again on the UI thread. The lock is the list
                // itself, the same one ShowConfig locks when it adds the group after its first
                // binding.
                bool isReadBack;
                lock (ltReadBack)
                    isReadBack = ltReadBack.Contains(groupName);

                // A group name with no case is ignored without error.
                switch (groupName)
                {
                    // 主磅参数
                    case "IOConfig_Main":
                        if (dgvM.InvokeRequired)
                        {
                            // Read replies arrive off the UI thread. Invoke re-enters this method
                            // on the grid's thread and blocks the calling thread until the binding
                            // and archiving are done.
                            this.dgvM.Invoke(new dgvDelegate(SetDgvDataSource), listConfig, groupName);
                        }
                        else
                        {
                            // AutoGenerateColumns false keeps only the designer's columns, so a
                            // new SystemConfig property does not appear in the grid unless a
                            // column is added for it.
                            this.dgvM.AutoGenerateColumns = false;
                            // SystemConfig must be a class, because the read handlers assign to
                            // members of the foreach variable. So this array shares its objects
                            // with the list, and grid edits land in the same objects the read
                            // handlers update.
                            this.dgvM.DataSource = listConfig.ToArray();
                            // The table gets one untyped column per public SystemConfig property.
                            // It is archived under a fixed key, with the tab text that SetLanguage
                            // may have translated.
                            dtMS = ToDataTableTow(listConfig);
                            // Before ShowConfig adds the group to ltReadBack, this binding only
                            // shows the zeros and nothing is saved.
                            if (isReadBack)
                                bc.SaveToXmL("Main Scale", dtMS, tabPage1.Text);
                        }
                        break;
                    // 辅磅参数
                    case "IOConfig_Assistant":
                        if (dgvA.InvokeRequired)
                        {
                            this.dgvA.Invoke(new dgvDelegate(SetDgvDataSource), listConfig, groupName);
                        }
                        else
                        {
                            this.dgvA.AutoGenerateColumns = false;
                            this.dgvA.DataSource = listConfig.ToArray();
                            dtAS = ToDataTableTow(listConfig);
                            if (isReadBack)
                                bc.SaveToXmL("Assistant Scale", dtAS, tabPage2.Text);
                        }
                        break;
                    // 液磅参数
                    case "IOConfig_Liquid":
                        if (dgvL.InvokeRequired)
                        {
                            this.dgvL.Invoke(new dgvDelegate(SetDgvDataSource), listConfig, groupName);
                        }
                        else
                        {
                            this.dgvL.AutoGenerateColumns = false;
                            this.dgvL.DataSource = listConfig.ToArray();
                            dtLS = ToDataTableTow(listConfig);
                            if (isReadBack)
                                bc.SaveToXmL("Liquid Scale", dtLS, tabPage3.Text);
                        }
                        break;
                    // 胶料秤参数
                    case "IOConfig_Rubber":
                        if (dgvR.InvokeRequired)
                        {
                            this.dgvR.Invoke(new dgvDelegate(SetDgvDataSource), listConfig, groupName);
                        }
                        else
                        {
                            this.dgvR.AutoGenerateColumns = false;
                            this.dgvR.DataSource = listConfig.ToArray();
                            dtRS = ToDataTableTow(listConfig);
                            if (isReadBack)
                                bc.SaveToXmL("Rubber Scale", dtRS, tabPage4.Text);
                        }
                        break;
                    // 密炼机参数
                    case "IOConfig_Banbury":
                        if (dgvB.InvokeRequired)
                        {
                            this.dgvB.Invoke(new dgvDelegate(SetDgvDataSource), listConfig, groupName);
                        }
                        else
                        {
                            this.dgvB.AutoGenerateColumns = false;
                            this.dgvB.DataSource = listConfig.ToArray();
                            dtIM = ToDataTableTow(listConfig);
                            // The mixer group is archived under "Mixer", the key that restore and
                            // defaults also use for tabPage5.
                            if (isReadBack)
                                bc.SaveToXmL("Mixer", dtIM, tabPage5.Text);
                        }
                        break;
                    // 高低速混合机参数
                    case "IOConfig_HighLowMixer":
                        if (dgvHighMxier.InvokeRequired)
                        {
                            this.dgvHighMxier.Invoke(new dgvDelegate(SetDgvDataSource), listConfig, groupName);
                        }
                        else
                        {
                            this.dgvHighMxier.AutoGenerateColumns = false;
                            this.dgvHighMxier.DataSource = listConfig.ToArray();
                            dtMR = ToDataTableTow(listConfig);
                            // The high/low mixer group is archived under "HLMixer", matching the
                            // key used on tabHLMixer.
                            if (isReadBack)
                                bc.SaveToXmL("HLMixer", dtMR, tabHLMixer.Text);
                        }
                        break;
                    /*加料顺序配置参数绑定*/
                    case "IOConfig_Other":
                        if (dgvOther.InvokeRequired)
                        {
                            this.dgvOther.Invoke(new dgvDelegate(SetDgvDataSource), listConfig, groupName);
                        }
                        else
                        {
                            this.dgvOther.AutoGenerateColumns = false;
                            this.dgvOther.DataSource = listConfig.ToArray();
                            dtOt = ToDataTableTow(listConfig);
                            // This tab is archived with a fixed caption rather than the tab page
                            // text.
                            if (isReadBack)
                                bc.SaveToXmL("Other", dtOt, "其他");
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                // Any exception while binding or archiving is logged, and the grid keeps its
                // previous source.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        #region 委托和绑定DataGridView数据源方法
        /// <summary>
        /// The signature matches SetDgvDataSource, so Invoke can call that method again on the
        /// grid's thread.
        /// </summary>
        private delegate void dgvDelegate(List<SystemConfig> listConfig, string groupName);
        #endregion

        /// <summary>
        /// 显示数据方法
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="groupName"></param>
        private void ShowConfig(Channel<Group<Item>> channel, string groupName)
        {
            // Rebuilds one group's SystemConfig list from the channel's item definitions, binds it
            // with zero values, marks the group as read back and requests the first read. The main
            // and assistant lists filter items by scale type, machine type and blanking way. The
            // other lists take every item of their group.
            try
            {
                // If the channel has no group with this name, the method returns before any list
                // is built or any read is issued.
                Group<Item> IOConfigGorup = channel.ListItems.Where(n => n.Name == groupName).FirstOrDefault();
                if (IOConfigGorup == null)
                {
                    return;
                }
                // A new SystemConfig is made for each item, so every row owns its object. The grid
                // array and the read handlers rely on sharing these objects.
                SystemConfig config;
                switch (groupName)
                {
                    // 主磅
                    case "IOConfig_Main":
                        {
                            // Clearing first means a repeated call for this group replaces its
                            // rows instead of adding to them.
                            listIOConfigMain.Clear();
                            foreach (Item item in IOConfigGorup.ListItems)
                            {
                                // Items are filtered by the main scale's type. If it is not "L"
                                // and MachineType is "2" or "3", only items typed exactly "L" are
                                // dropped. For other machine types, types starting with "R" are
                                // dropped as well. If the type is "L", only types ending in "L"
                                // are kept.
                                if (MasterScaleType != "L")
                                {
                                    // Example: with MasterScaleType "A" and MachineType "2", an
                                    // item typed "RW" is kept and one typed "L" is dropped. With
                                    // MachineType "1", both are dropped.
                                    if (systemSetting.MachineType == "2" || systemSetting.MachineType == "3")
                                    {
                                        if (item.Type == "L")
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // IndexOf("R") == 0 means the type starts with "R". A type
                                        // such as "PR" is kept, because its "R" is not the first
                                        // character.
                                        if (item.Type.IndexOf("R") == 0 || item.Type == "L")
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty item Type makes Substring throw. The catch at the
                                    // end of ShowConfig then abandons the rest of this group,
                                    // including its first read.
                                    if (item.Type.Substring(item.Type.Length - 1) != "L")
                                    {
                                        // Example: on an "L" main scale, type "RL" is kept and "W"
                                        // is skipped here.
                                        continue;
                                    }
                                }

                                // "W" items are shown only when the first BlankingWay character is
                                // 'Y', while "TP_W" and "TP_C_W" are hidden in exactly that case.
                                // So at most one of the two kinds appears. With a null or empty
                                // BlankingWay, "W" is hidden and the TP items are shown.
                                if (item.Type == "W" && !(systemSetting.BlankingWay != null && systemSetting.BlankingWay.Count() > 0 && systemSetting.BlankingWay[0] == 'Y'))
                                {
                                    // With BlankingWay "YN", a "W" item stays on the main scale
                                    // because the first character is 'Y'.
                                    continue;
                                }

                                if (item.Type == "TP_W" || item.Type == "TP_C_W")
                                {
                                    // Example: BlankingWay "YN" hides TP_W and TP_C_W on the main
                                    // scale. On the assistant scale the second character 'N' keeps
                                    // them and hides "W".
                                    if (systemSetting.BlankingWay != null && systemSetting.BlankingWay.Count() > 0)
                                    {
                                        if ((systemSetting.BlankingWay[0] == 'Y'))
                                            continue;
                                    }
                                }

                                config = new SystemConfig();
                                // A row whose ControlName equals the item name gives the caption.
                                // Without one, the raw item name is shown.
                                var coll = dtLang.Select("ControlName='" + item.Name + "'");
                                config.ItemName = item.ItemID;
                                config.ClientHandle = item.ClientHandle;
                                config.ServerHandle = item.ServerHandle;
                                // ItemName holds the server item ID here.
                                config.ShowMassage = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                // DecimalDigit is copied from the item, so the read scaling, the
                                // CellValidated rounding and the write scaling all use the item's
                                // own digit count.
                                config.DecimalDigit = item.DecimalDigit;
                                // A read reply that fails the quality check leaves these zeros in
                                // place, because the handler then skips the whole list.
                                config.Value = 0;
                                listIOConfigMain.Add(config);
                                // IndexOf greater than 0 means "_C" must appear after the first
                                // character. A type that starts with "_C" is not collected.
                                // Handles are stored as strings.
                                if (item.Type.IndexOf("_C") > 0)
                                    ltMC.Add(item.ClientHandle.ToString());

                            }
                            // This first binding shows zeros. The read issued at the end of this
                            // method replaces them when it completes.
                            // Only that read is archived.
                            SetDgvDataSource(listIOConfigMain, groupName);
                        }
                        break;
                    // 副磅
                    case "IOConfig_Assistant":
                        {
                            // The assistant list is rebuilt the same way. The second scale type
                            // character and the second BlankingWay character take the place of the
                            // main scale's first characters.
                            listIOConfigAssistant.Clear();
                            foreach (Item item in IOConfigGorup.ListItems)
                            {
                                if (AssistantScaleType != "L")
                                {
                                    if (systemSetting.MachineType == "2" || systemSetting.MachineType == "3")
                                    {
                                        if (item.Type == "L")
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        if (item.Type.IndexOf("R") == 0 || item.Type == "L")
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    if (item.Type.Substring(item.Type.Length - 1) != "L")
                                    {
                                        continue;
                                    }

                                    // On an "L" assistant scale, items whose type starts with 'R'
                                    // are kept only when liquidMSection is set.
                                    if ((systemSetting.liquidMSection == false) && item.Type.IndexOf('R') == 0)
                                    {
                                        continue;
                                    }
                                }

                                // Same rule as the main scale, but keyed on the second BlankingWay
                                // character. A BlankingWay shorter than two characters hides "W"
                                // and keeps the TP items.
                                if (item.Type == "W" && !(systemSetting.BlankingWay != null && systemSetting.BlankingWay.Count() > 1 && systemSetting.BlankingWay[1] == 'Y'))
                                {
                                    continue;
                                }

                                if (item.Type == "TP_W" || item.Type == "TP_C_W")
                                {
                                    if (systemSetting.BlankingWay != null && systemSetting.BlankingWay.Count() > 1)
                                    {
                                        if ((systemSetting.BlankingWay[1] == 'Y'))
                                            continue;
                                    }
                                }

                                config = new SystemConfig();
                                // This one lookup serves both ItemName and ShowMassage.
                                var coll = dtLang.Select("ControlName='" + item.Name + "'");
                                // Here ItemName holds the translated caption, not the item ID as
                                // in the main list.
                                config.ItemName = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.ClientHandle = item.ClientHandle;
                                config.ServerHandle = item.ServerHandle;
                                config.ShowMassage = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.DecimalDigit = item.DecimalDigit;
                                config.Value = 0;
                                listIOConfigAssistant.Add(config);

                                if (item.Type.IndexOf("_C") > 0)
                                    ltAC.Add(item.ClientHandle.ToString());


                            }
                            SetDgvDataSource(listIOConfigAssistant, groupName);
                        }
                        break;
                    // 液磅
                    case "IOConfig_Liquid":
                        {
                            // The liquid list takes every item of its group, with no type or
                            // blanking-way filter. The same holds for the rubber, mixer, high/low
                            // mixer and other lists.
                            listIOConfigLiquid.Clear();
                            foreach (Item item in IOConfigGorup.ListItems)
                            {
                                config = new SystemConfig();
                                var coll = dtLang.Select("ControlName='" + item.Name + "'");
                                config.ItemName = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.ClientHandle = item.ClientHandle;
                                config.ServerHandle = item.ServerHandle;
                                config.ShowMassage = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.DecimalDigit = item.DecimalDigit;
                                config.Value = 0;
                                listIOConfigLiquid.Add(config);
                            }
                            SetDgvDataSource(listIOConfigLiquid, groupName);
                        }
                        break;
                    // 胶料秤
                    case "IOConfig_Rubber":
                        {
                            // Rubber rows take every item, with captions from dtLang or the raw
                            // name.
                            listIOConfigRubber.Clear();
                            foreach (Item item in IOConfigGorup.ListItems)
                            {
                                config = new SystemConfig();
                                var coll = dtLang.Select("ControlName='" + item.Name + "'");
                                config.ItemName = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.ClientHandle = item.ClientHandle;
                                config.ServerHandle = item.ServerHandle;
                                config.ShowMassage = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.DecimalDigit = item.DecimalDigit;
                                config.Value = 0;
                                listIOConfigRubber.Add(config);
                            }

                            SetDgvDataSource(listIOConfigRubber, groupName);
                        }
                        break;
                    // 密炼机
                    case "IOConfig_Banbury":
                        {
                            listIOConfigBanbury.Clear();
                            foreach (Item item in IOConfigGorup.ListItems)
                            {
                                config = new SystemConfig();
                                var coll = dtLang.Select("ControlName='" + item.Name + "'");
                                config.ItemName = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.ClientHandle = item.ClientHandle;
                                config.ServerHandle = item.ServerHandle;
                                config.ShowMassage = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.DecimalDigit = item.DecimalDigit;
                                config.Value = 0;
                                listIOConfigBanbury.Add(config);
                            }
                            SetDgvDataSource(listIOConfigBanbury, groupName);
                        }
                        break;
                    // 高低速混合机
                    case "IOConfig_HighLowMixer":
                        {
                            listIOConfigHighLowMixer.Clear();
                            foreach (var item in IOConfigGorup.ListItems)
                            {
                                var coll = dtLang.Select("ControlName='" + item.Name + "'");
                                config = new SystemConfig();
                                config.ItemName = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.ClientHandle = item.ClientHandle;
                                config.ServerHandle = item.ServerHandle;
                                config.ShowMassage = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.DecimalDigit = item.DecimalDigit;
                                config.Value = 0;
                                listIOConfigHighLowMixer.Add(config);
                            }
                            SetDgvDataSource(listIOConfigHighLowMixer, groupName);
                        }
                        break;
                    /*加料顺序配置*/
                    case "IOConfig_Other":
                        {
                            // The other-settings rows set no ItemName, so that property keeps its
                            // SystemConfig default in the grid and in the archived table.
                            LtOther.Clear();
                            foreach (Item item in IOConfigGorup.ListItems)
                            {
                                var coll = dtLang.Select("ControlName='" + item.Name + "'");
                                config = new SystemConfig();
                                config.ClientHandle = item.ClientHandle;
                                config.ServerHandle = item.ServerHandle;
                                config.ShowMassage = (coll.Length > 0) ? coll[0]["ControlText"].ToString() : item.Name;
                                config.DecimalDigit = item.DecimalDigit;
                                config.Value = 0;
                                LtOther.Add(config);
                            }
                            SetDgvDataSource(LtOther, groupName);
                        }
                        break;
                }
                // The read is issued only after the list has been rebuilt. The completion handler
                // can only fill rows that already exist, matched by ClientHandle.
                lock (ltReadBack)
                    ltReadBack.Add(groupName);
                GetSystemParameter(groupName);
            }
            catch (Exception ex)
            {
                // An exception here skips the ltReadBack mark and the first read. The grid then
                // keeps its zeros until a write triggers a reread, and SetDgvDataSource does not
                // archive this group during this opening.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        #region 保存参数修改方法
        /*保存按钮*/
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            // Writes the selected tab's grid values to the controller and, for the equipment tabs,
            // updates the archive from the grid. A selected tab with no case does nothing.
            try
            {
                // Validate and EndEdit commit the cell still being edited. Without them, a value
                // typed but not yet confirmed would be missed when the rows are read below.
                Validate();
                // Cases are matched on the designer's tab page names. Renaming a page silently
                // turns Save into a no-op for it.
                switch (tabControl1.SelectedTab.Name)
                {
                    case "tabPage1":
                        dgvM.EndEdit();
                        // SaveSystemParameter only requests the write. The grid refreshes later,
                        // when the reread started by the write completion comes back.
                        this.SaveSystemParameter("IOConfig_Main");
                        // The archive is updated from the grid right after the write is requested,
                        // not after the controller confirms it.
                        bc.UpdateXml("Main Scale", dgvM);
                        break;
                    case "tabPage2":
                        dgvA.EndEdit();
                        this.SaveSystemParameter("IOConfig_Assistant");
                        bc.UpdateXml("Assistant Scale", dgvA);
                        break;
                    case "tabPage3":
                        dgvL.EndEdit();
                        this.SaveSystemParameter("IOConfig_Liquid");
                        bc.UpdateXml("Liquid Scale", dgvL);
                        break;
                    case "tabPage4":
                        dgvR.EndEdit();
                        this.SaveSystemParameter("IOConfig_Rubber");
                        bc.UpdateXml("Rubber Scale", dgvR);
                        break;
                    case "tabPage5":
                        dgvB.EndEdit();
                        this.SaveSystemParameter("IOConfig_Banbury");
                        bc.UpdateXml("Mixer", dgvB);
                        break;
                    case "tabHLMixer":
                        dgvHighMxier.EndEdit();
                        this.SaveSystemParameter("IOConfig_HighLowMixer");
                        bc.UpdateXml("HLMixer", dgvHighMxier);
                        break;
                    /*加料顺序保存设置值*/
                    case "tabOther":
                        // The other-settings tab is written to the controller but not archived
                        // here. The restore handlers also have no case for tabOther.
                        dgvOther.EndEdit();
                        this.SaveSystemParameter("IOConfig_Other");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from the write or the archive update are only logged, and nothing is
                // shown to the user.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #region 保存参数修改

        /// <summary>
        /// 写操作
        /// </summary>
        /// <param name="groupName"></param>
        private void SaveSystemParameter(string groupName)
        {
            // Copies one group's grid values into its device items, scaled to whole numbers, and
            // requests an asynchronous write with the group's TransactionID. The main, assistant
            // and liquid cases send new Item objects only for matched rows. The rubber, mixer,
            // high/low mixer and other cases send the group's whole item list.
            try
            {
                string checkString = string.Empty;
                Dictionary<int, object> listItemValue = new Dictionary<int, object>();
                switch (groupName)
                {
                    // 主磅
                    case "IOConfig_Main":
                        listItemValue.Clear();
                        // ResetDeviceGroupValue is called before any grid value is copied in, so
                        // every value assigned below overrides whatever it left on that item.
                        this.IOPCGroupIOConfigMain.ResetDeviceGroupValue();

                        // The new Item objects carry only the handles, DecimalDigit and Value, so
                        // the write request does not share objects with the device group.
                        List<Item> itemList = new List<Item>();
                        // Only items that have a row in dgvM are copied into itemList and sent.
                        // Items that ShowConfig filtered out by type or blanking way are not
                        // written, so the controller keeps their values.
                        foreach (Item it in this.IOPCGroupIOConfigMain.DeviceGroup.ListItems)
                        {
                            // For each device item the rows are scanned until the first one with
                            // its ClientHandle. With n items and m rows this takes up to n times m
                            // comparisons.
                            foreach (DataGridViewRow row in dgvM.Rows)
                            {
                                // The cast needs the cell to hold a boxed int. The ClientHandle
                                // column is filled from SystemConfig.ClientHandle by data binding.
                                if (it.ClientHandle == (int)row.Cells["ClientHandleM"].Value)
                                {
                                    // This reverses the read scaling: the grid value is multiplied
                                    // by ten to the power of DecimalDigit, and Math.Floor drops
                                    // anything below the last digit. For example, 1.57 with
                                    // DecimalDigit 1 becomes 15.7, which floors to 15. An empty
                                    // cell is sent as 0.
                                    it.Value = Math.Floor(decimal.Parse(row.Cells["IOValueM"].Value == null ? "0" : row.Cells["IOValueM"].Value.ToString()) * (decimal)Math.Pow(10, it.DecimalDigit));
                                    itemList.Add(new Item() { ClientHandle = it.ClientHandle, ServerHandle = it.ServerHandle, DecimalDigit = it.DecimalDigit, Value = it.Value });
                                    break;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(checkString))
                            {
                                break;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(checkString))
                        {
                            MessageBox.Show(checkString);
                            return;
                        }
                        // When this write completes, IOPCGroupIOConfigMain_AsyncWriteComplete
                        // requests a reread of the main group.
                        this.IOPCGroupIOConfigMain.AsyncWrite(itemList.ToArray(), this.IOPCGroupIOConfigMain.DeviceGroup.TransactionID);
                        break;
                    // 副磅
                    case "IOConfig_Assistant":
                        listItemValue.Clear();

                        this.IOPCGroupIOConfigAssistant.ResetDeviceGroupValue();

                        var itemList2 = new List<Item>();
                        foreach (Item it in this.IOPCGroupIOConfigAssistant.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvA.Rows)
                            {
                                if (it.ClientHandle == (int)row.Cells["ClientHandleA"].Value)
                                {
                                    // Example: 12.34 with DecimalDigit 2 becomes 1234.
                                    // decimal.Parse follows the current culture, the same culture
                                    // the cell value's ToString used.
                                    it.Value = Math.Floor(decimal.Parse(row.Cells["IOValueA"].Value == null ? "0" : row.Cells["IOValueA"].Value.ToString()) * (decimal)Math.Pow(10, it.DecimalDigit));
                                    itemList2.Add(new Item() { ClientHandle = it.ClientHandle, ServerHandle = it.ServerHandle, DecimalDigit = it.DecimalDigit, Value = it.Value });
                                    break;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(checkString))
                            {
                                break;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(checkString))
                        {
                            MessageBox.Show(checkString);
                            return;
                        }

                        this.IOPCGroupIOConfigAssistant.AsyncWrite(itemList2.ToArray(), this.IOPCGroupIOConfigAssistant.DeviceGroup.TransactionID);
                        break;
                    // 液磅
                    case "IOConfig_Liquid":
                        listItemValue.Clear();

                        this.IOPCGroupIOConfigLiquid.ResetDeviceGroupValue();

                        var itemList3 = new List<Item>();
                        foreach (Item it in this.IOPCGroupIOConfigLiquid.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvL.Rows)
                            {
                                // Only rows of dgvL are matched, through its ClientHandleL column.
                                if (it.ClientHandle == (int)row.Cells["ClientHandleL"].Value)
                                {
                                    // Example: 7.9 with DecimalDigit 0 is multiplied by 1 and
                                    // floors to 7.
                                    it.Value = Math.Floor(decimal.Parse(row.Cells["IOValueL"].Value == null ? "0" : row.Cells["IOValueL"].Value.ToString()) * (decimal)Math.Pow(10, it.DecimalDigit));
                                    itemList3.Add(new Item() { ClientHandle = it.ClientHandle, ServerHandle = it.ServerHandle, DecimalDigit = it.DecimalDigit, Value = it.Value });
                                    break;
                                }
                            }
                        }
                        // Like the main and assistant scales, only the items matched to grid rows
                        // are sent.
                        this.IOPCGroupIOConfigLiquid.AsyncWrite(itemList3.ToArray(), this.IOPCGroupIOConfigLiquid.DeviceGroup.TransactionID);
                        break;
                    // 胶料秤
                    case "IOConfig_Rubber":
                        listItemValue.Clear();

                        this.IOPCGroupIOConfigRubber.ResetDeviceGroupValue();

                        // Here the scaled value stays on the device group's own items, which are
                        // then written as they are.
                        foreach (Item it in this.IOPCGroupIOConfigRubber.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvR.Rows)
                            {
                                if (it.ClientHandle == (int)row.Cells["ClientHandleR"].Value)
                                {
                                    // Example: -1.25 with DecimalDigit 1 becomes -12.5, and
                                    // Math.Floor takes it down to -13, not to -12.
                                    it.Value = Math.Floor(decimal.Parse(row.Cells["IOValueR"].Value == null ? "0" : row.Cells["IOValueR"].Value.ToString()) * (decimal)Math.Pow(10, it.DecimalDigit));
                                    break;
                                }
                            }
                        }
                        // Unlike the scale tabs, the whole DeviceGroup list is sent here. Items
                        // with no matching grid row go out with whatever value
                        // ResetDeviceGroupValue left on them.
                        this.IOPCGroupIOConfigRubber.AsyncWrite(this.IOPCGroupIOConfigRubber.DeviceGroup.ListItems.ToArray(), this.IOPCGroupIOConfigRubber.DeviceGroup.TransactionID);
                        break;
                    // 密炼机
                    case "IOConfig_Banbury":
                        listItemValue.Clear();

                        this.IOPCGroupIOConfigBanbury.ResetDeviceGroupValue();

                        foreach (Item it in this.IOPCGroupIOConfigBanbury.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvB.Rows)
                            {
                                if (it.ClientHandle == (int)row.Cells["ClientHandleB"].Value)
                                {
                                    // Example: 0.99 with DecimalDigit 1 becomes 9.9, which floors
                                    // to 9.
                                    it.Value = Math.Floor(decimal.Parse(row.Cells["IOValueB"].Value == null ? "0" : row.Cells["IOValueB"].Value.ToString()) * (decimal)Math.Pow(10, it.DecimalDigit));
                                    break;
                                }
                            }
                        }
                        // The mixer write sends every item of the group, matched or not, as the
                        // rubber case does.
                        this.IOPCGroupIOConfigBanbury.AsyncWrite(this.IOPCGroupIOConfigBanbury.DeviceGroup.ListItems.ToArray(), this.IOPCGroupIOConfigBanbury.DeviceGroup.TransactionID);
                        break;
                    case "IOConfig_HighLowMixer":
                        listItemValue.Clear();

                        this.IOPCGroupIOConfigHighLowMixer.ResetDeviceGroupValue();

                        foreach (Item it in this.IOPCGroupIOConfigHighLowMixer.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvHighMxier.Rows)
                            {
                                if (it.ClientHandle == (int)row.Cells["ClientHandleH"].Value)
                                {
                                    // Example: 100 with DecimalDigit 2 becomes 10000.
                                    it.Value = Math.Floor(decimal.Parse(row.Cells["IOValueH"].Value == null ? "0" : row.Cells["IOValueH"].Value.ToString()) * (decimal)Math.Pow(10, it.DecimalDigit));
                                    break;
                                }
                            }
                        }
                        // The high/low mixer write also sends the whole item list.
                        this.IOPCGroupIOConfigHighLowMixer.AsyncWrite(this.IOPCGroupIOConfigHighLowMixer.DeviceGroup.ListItems.ToArray(), this.IOPCGroupIOConfigHighLowMixer.DeviceGroup.TransactionID);
                        break;
                    /*加料顺序保存设置值*/
                    case "IOConfig_Other":
                        listItemValue.Clear();

                        this.IOPCGroupIOConfigOther.ResetDeviceGroupValue();

                        foreach (Item it in this.IOPCGroupIOConfigOther.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvOther.Rows)
                            {
                                if (it.ClientHandle == (int)row.Cells["ClientHandleO"].Value)
                                {
                                    // Example: 3 with DecimalDigit 0 is sent as 3.
                                    it.Value = Math.Floor(decimal.Parse(row.Cells["IOValueO"].Value == null ? "0" : row.Cells["IOValueO"].Value.ToString()) * (decimal)Math.Pow(10, it.DecimalDigit));
                                    break;
                                }
                            }
                        }
                        // The other-settings write sends the whole item list as well, and its
                        // completion rereads the group.
                        this.IOPCGroupIOConfigOther.AsyncWrite(this.IOPCGroupIOConfigOther.DeviceGroup.ListItems.ToArray(), this.IOPCGroupIOConfigOther.DeviceGroup.TransactionID);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A parse failure, a missing handle cell or a null group ends the save here. It is
                // only logged: no write is sent and no message appears.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion
        #endregion

        #region 其他方法


        /// <summary>
        /// Handling DataError replaces the grid's default error dialog with this message box.
        /// </summary>
        private void dgvM_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// dgvA reports bad cell input the same way as dgvM.
        /// </summary>
        private void dgvA_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvL_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvR_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvB_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvHighMxier_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// 设置主磅参数小数位数
        /// </summary>
        private void dgvM_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A row with an empty digit cell keeps the typed value unrounded.
                // SaveSystemParameter still floors it with the item's own DecimalDigit.
                if (dgvM.Rows[e.RowIndex].Cells["DecimalDigitsM"].Value == null) return;
                int iDigit = int.Parse(dgvM.Rows[e.RowIndex].Cells["DecimalDigitsM"].Value.ToString());
                // Rounds the typed value to the row's DecimalDigit so the later Floor in
                // SaveSystemParameter drops nothing. Math.Round on decimal rounds halves to even:
                // 2.25 with one digit gives 2.2. A digit outside 0 to 28 throws, and the catch
                // shows its message.
                dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value = dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value == null ? 0 : Math.Round(decimal.Parse(dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString()), iDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        /// <summary>
        /// 设置副磅小数位数和值
        /// </summary>
        private void dgvA_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Unlike dgvM, a null value cell makes ToString throw here, and the catch shows
                // that message.
                if (dgvA.Rows[e.RowIndex].Cells["DecimalDigitsA"].Value == null) return;
                // Example: 3.14159 with two digits becomes 3.14.
                int iDigit = int.Parse(dgvA.Rows[e.RowIndex].Cells["DecimalDigitsA"].Value.ToString());
                // Blank text is turned into 0 before rounding.
                dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value = string.IsNullOrWhiteSpace(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()) ? 0 : Math.Round(decimal.Parse(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()), iDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        /// <summary>
        /// 设置液磅参数小数位数
        /// </summary>
        private void dgvL_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Example: 3.145 with two digits gives 3.14, because a decimal half rounds to the
                // even digit.
                if (dgvL.Rows[e.RowIndex].Cells["DecimalDigitsL"].Value == null) return;
                int iDigit = int.Parse(dgvL.Rows[e.RowIndex].Cells["DecimalDigitsL"].Value.ToString());
                dgvL.Rows[e.RowIndex].Cells["IOValueL"].Value = string.IsNullOrWhiteSpace(dgvL.Rows[e.RowIndex].Cells["IOValueL"].Value.ToString()) ? 0 : Math.Round(decimal.Parse(dgvL.Rows[e.RowIndex].Cells["IOValueL"].Value.ToString()), iDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        /// <summary>
        /// 设置胶料秤参数小数位数
        /// </summary>
        private void dgvR_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dgvR.Rows[e.RowIndex].Cells["DecimalDigitsR"].Value == null) return;
                // Example: 1.5 with no digits gives 2, while 0.5 gives 0.
                int iDigit = int.Parse(dgvR.Rows[e.RowIndex].Cells["DecimalDigitsR"].Value.ToString());
                dgvR.Rows[e.RowIndex].Cells["IOValueR"].Value = string.IsNullOrWhiteSpace(dgvR.Rows[e.RowIndex].Cells["IOValueR"].Value.ToString()) ? 0 : Math.Round(decimal.Parse(dgvR.Rows[e.RowIndex].Cells["IOValueR"].Value.ToString()), iDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        /// <summary>
        /// 设置密炼机参数小数位数
        /// </summary>
        private void dgvB_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dgvB.Rows[e.RowIndex].Cells["DecimalDigitsB"].Value == null) return;
                // Example: 2.675 with two digits gives 2.68.
                int iDigit = int.Parse(dgvB.Rows[e.RowIndex].Cells["DecimalDigitsB"].Value.ToString());
                dgvB.Rows[e.RowIndex].Cells["IOValueB"].Value = string.IsNullOrWhiteSpace(dgvB.Rows[e.RowIndex].Cells["IOValueB"].Value.ToString()) ? 0 : Math.Round(decimal.Parse(dgvB.Rows[e.RowIndex].Cells["IOValueB"].Value.ToString()), iDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        private void dgvHighMxier_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Same rounding for dgvHighMxier, keyed on DecimalDigitsH and IOValueH.
                if (dgvHighMxier.Rows[e.RowIndex].Cells["DecimalDigitsH"].Value == null) return;
                // Example: 9.99 with one digit gives 10.0.
                int iDigit = int.Parse(dgvHighMxier.Rows[e.RowIndex].Cells["DecimalDigitsH"].Value.ToString());
                dgvHighMxier.Rows[e.RowIndex].Cells["IOValueH"].Value = string.IsNullOrWhiteSpace(dgvHighMxier.Rows[e.RowIndex].Cells["IOValueH"].Value.ToString()) ? 0 : Math.Round(decimal.Parse(dgvHighMxier.Rows[e.RowIndex].Cells["IOValueH"].Value.ToString()), iDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        private void SetLanguage()
        {
            // Loads the word table for this form's Name and applies it to controls, grid headers,
            // context menus and status labels. dtLang is kept for the item captions in ShowConfig,
            // which is why InitLoad calls this before its first ShowConfig.
            try
            {
                B_WordBank wordBankB = new B_WordBank();
                dtLang = wordBankB.GetMultiLanguageWords(this.Name);

                // 语言显示
                if (dtLang != null && dtLang.Rows.Count > 0)
                {
                    // 当前窗体
                    ChgLang(this, dtLang);

                    // 工具栏、导航菜单、状态、下拉菜单
                    ChgLang2(dtLang);
                }
            }
            catch (Exception ex)
            {
                // A failure is shown and logged, and InitLoad goes on to create the groups.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        // 当前窗体
        private void ChgLang(Control ctl, DataTable dt)
        {
            // Translates ctl's own Text by its Name, then the direct children it recognises by
            // exact type, then recurses into every child.
            string strCtlName = string.Empty;
            strCtlName = ctl.Name;
            var coll = dt.Select("ControlName='" + strCtlName + "'");
            if (coll.Length > 0)
                ctl.Text = coll[0]["ControlText"].ToString();

            foreach (Control ctrl in ctl.Controls)
            {
                // The exact-type test skips subclasses of Label and Button, while the recursion
                // below still descends into every control.
                if (ctrl.GetType() == typeof(Label))
                {
                    strCtlName = ((Label)ctrl).Name;
                    coll = dt.Select("ControlName='" + strCtlName + "'");
                    if (coll.Length > 0)
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder(coll[0]["ControlText"].ToString());
                        // The word table stores line breaks as the literal text backslash-r
                        // backslash-n. They are turned into real line breaks here.
                        sb.Replace("\\r\\n", "\r\n");
                        ((Label)ctrl).Text = sb.ToString();
                    }
                }
                else if (ctrl.GetType() == typeof(Button))
                {
                    strCtlName = ((Button)ctrl).Name;
                    coll = dt.Select("ControlName='" + strCtlName + "'");
                    if (coll.Length > 0)
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder(coll[0]["ControlText"].ToString());
                        sb.Replace("\\r\\n", "\r\n");
                        ((Button)ctrl).Text = sb.ToString();
                    }
                }
                else if (ctrl.GetType() == typeof(DataGridView))
                {
                    // Grid columns are matched by column Name, not by their header text.
                    foreach (DataGridViewColumn dgvc in ((DataGridView)ctrl).Columns)
                    {
                        strCtlName = dgvc.Name;
                        coll = dt.Select("ControlName='" + strCtlName + "'");
                        if (coll.Length > 0)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder(coll[0]["ControlText"].ToString());
                            sb.Replace("\\r\\n", "\r\n");
                            dgvc.HeaderText = sb.ToString();
                        }
                    }
                }

                // Recursion reaches the tab pages and the grids inside tabControl1, so column
                // headers get translated too.
                ChgLang(ctrl, dt);
            }
        }

        // 工具栏、导航菜单、状态、下拉菜单
        private void ChgLang2(DataTable dt)
        {
            // Menus and status strips are not in the Controls tree. They are found through the
            // form's private instance fields instead.
            System.Reflection.FieldInfo[] variables = GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < variables.Length; i++)
            {
                // Fields are matched by the name of their declared type, so a field typed as a
                // ContextMenuStrip subclass is skipped.
                if (variables[i].FieldType.Name == "ContextMenuStrip")
                {
                    var cms = (ContextMenuStrip)variables[i].GetValue(this);
                    // Every entry is cast to ToolStripMenuItem; cms1 holds only menu items.
                    foreach (ToolStripMenuItem item in cms.Items)
                    {
                        // Menu items are matched by item Name, and their text gets the same
                        // line-break replacement as labels.
                        var coll = dt.Select("ControlName='" + item.Name + "'");
                        if (coll.Length > 0)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder(coll[0]["ControlText"].ToString());
                            sb.Replace("\\r\\n", "\r\n");
                            item.Text = sb.ToString();
                        }
                    }
                }
                else if (variables[i].FieldType.Name == "StatusStrip")
                {
                    // Status strips are found by the same exact type-name match.
                    var ss = (StatusStrip)variables[i].GetValue(this);
                    foreach (var ctrl in ss.Items)
                    {
                        // Only ToolStripStatusLabel entries are translated, and their text gets no
                        // line-break replacement.
                        if (ctrl.GetType() == typeof(ToolStripStatusLabel))
                        {
                            var coll = dt.Select("ControlName='" + ((ToolStripStatusLabel)ctrl).Name + "'");
                            if (coll.Length > 0)
                                ((ToolStripStatusLabel)ctrl).Text = coll[0]["ControlText"].ToString();
                        }
                    }
                }
            }
        }

        #region 关闭主磅、副磅、液磅及胶料秤、密炼机组
        /// <summary>
        /// 关闭组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_SystemConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Each removal is guarded by ExistGroup, so a group for equipment that was never
            // configured is skipped. If no channel was found, IDeviceChannel.Name throws and the
            // error is only logged.
            try
            {
                // Groups are removed under the same channel-prefixed names InitLoad checks. The
                // next opening then finds no leftover group.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Main"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Main");
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Assistant"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Assistant");
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Liquid"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Liquid");
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Rubber"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Rubber");
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Banbury"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Banbury");
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_HighLowMixer"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_HighLowMixer");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        #endregion

        /// <summary>
        /// An empty list yields a table with no columns and no rows. LoadDataRow with true accepts
        /// each row at once, so the table has no pending changes.
        /// </summary>
        public DataTable ToDataTableTow(List<SystemConfig> list)
        {
            DataTable result = new DataTable();
            if (list.Count > 0)
            {
                // Property values are stored in columns of the default string type. The columns
                // follow the order in which reflection returns the properties.
                var propertys = list[0].GetType().GetProperties();
                foreach (var pi in propertys)
                {
                    // Columns.Add with only a name creates string columns, so LoadDataRow stores
                    // each value as text; a Value of 12.5 is kept in its string form.
                    result.Columns.Add(pi.Name);
                }

                foreach (var item in list)
                {
                    var tempList = new ArrayList();
                    foreach (var pi in propertys)
                    {
                        // Values are collected in the same property order as the columns, so entry
                        // i of the row lands in column i.
                        var obj = pi.GetValue(item, null);
                        tempList.Add(obj);
                    }
                    var array = tempList.ToArray();
                    // The table has no primary key, so LoadDataRow adds a new row for every list
                    // entry.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }
        #endregion


        private void tsmiResetM_Click(object sender, EventArgs e)
        {
            // Loads the selected tab's archived values into its grid, under the same key
            // SetDgvDataSource archived them with, then writes them to the controller. A selected
            // tab without a case does nothing.
            try
            {
                Validate();
                switch (tabControl1.SelectedTab.Name)
                {
                    case "tabPage1":
                        // Archived values are loaded into the grid and written straight to the
                        // controller. Values set this way skip the rounding in CellValidated and
                        // are only floored by SaveSystemParameter.
                        bc.ReadXmlTodgv("Main Scale", dgvM);
                        dgvM.EndEdit();
                        // The write completion rereads the group, and that reply is archived again
                        // because the group is in ltReadBack.
                        this.SaveSystemParameter("IOConfig_Main");
                        break;
                    case "tabPage2":
                        bc.ReadXmlTodgv("Assistant Scale", dgvA);
                        dgvA.EndEdit();
                        this.SaveSystemParameter("IOConfig_Assistant");
                        break;
                    case "tabPage3":
                        bc.ReadXmlTodgv("Liquid Scale", dgvL);
                        dgvL.EndEdit();
                        this.SaveSystemParameter("IOConfig_Liquid");
                        break;
                    case "tabPage4":
                        bc.ReadXmlTodgv("Rubber Scale", dgvR);
                        dgvR.EndEdit();
                        this.SaveSystemParameter("IOConfig_Rubber");
                        break;
                    case "tabPage5":
                        bc.ReadXmlTodgv("Mixer", dgvB);
                        dgvB.EndEdit();
                        this.SaveSystemParameter("IOConfig_Banbury");
                        break;
                    case "tabHLMixer":
                        bc.ReadXmlTodgv("HLMixer", dgvHighMxier);
                        dgvHighMxier.EndEdit();
                        this.SaveSystemParameter("IOConfig_HighLowMixer");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors while loading the archive or writing are only logged.
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        #region 设置权限

        /// <summary>
        /// 设置权限
        /// </summary>
        protected void SetAuth()
        {
            // Runs from Load. Both this method and _SetAuth rethrow, so a failure reaches the Load
            // handler, which rethrows it in turn.
            try
            {
                // With no permission list, every menu item keeps its designer visibility.
                if (listAuthModel != null)
                {
                    _SetAuth();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 执行设置权限
        /// </summary>
        private void _SetAuth()
        {
            try
            {
                // Only ContextMenuStrip fields are handled, so buttons and status strips are never
                // hidden by permission.
                System.Reflection.FieldInfo[] variables =
                        this.GetType().GetFields(System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.NonPublic);
                for (int i = 0; i < variables.Length; i++)
                {
                    switch (variables[i].FieldType.Name)
                    {
                        case "ContextMenuStrip":
                            ContextMenuStrip cms = (ContextMenuStrip)variables[i].GetValue(this);
                            // The foreach casts every entry to ToolStripMenuItem, so these menus
                            // must hold only menu items, as ChgLang2 also requires.
                            foreach (ToolStripMenuItem item in cms.Items)
                            {
                                // Only menu items with a non-empty Tag are checked. Such an item
                                // stays visible only if some AuthNo equals its Tag after trimming.
                                // Items without a Tag keep their designer visibility.
                                if (item.Tag != null && item.Tag.ToString().Trim() != "")
                                {
                                    bool m_bool = false;
                                    foreach (AuthModel li in listAuthModel)
                                    {
                                        // Example: Tag " A01 " matches AuthNo "A01", since both
                                        // sides are trimmed.
                                        if (li.AuthNo.Trim() == item.Tag.ToString().Trim())
                                        {
                                            m_bool = true;
                                            break;
                                        }
                                    }
                                    // A hidden menu item cannot be clicked, so the restore command
                                    // is withheld from users without its permission.
                                    item.Visible = m_bool;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Permissions are applied on Load, after the constructor. So listAuthModel must be
        /// assigned between creating and showing the form.
        /// </summary>
        private void frm_SystemConfig_Load(object sender, EventArgs e)
        {
            // Rethrowing lets an error from SetAuth escape the Load handler.
            try
            {
                SetAuth();
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        private void tsmiDefaults_Click(object sender, EventArgs e)
        {
            // Loads the selected tab's grid from the defaults under the tab's fixed key, always
            // passing 1 as the last argument, then writes it as Save does. No archive call is made
            // here, but SetDgvDataSource archives the reread that follows the write.
            try
            {
                Validate();
                switch (tabControl1.SelectedTab.Name)
                {
                    case "tabPage1":
                        // Same flow as restoring the archive, but the grid is filled from the
                        // defaults file.
                        bc.ReadDefaultsXmlTodgv("Main Scale", dgvM, 1);
                        dgvM.EndEdit();
                        this.SaveSystemParameter("IOConfig_Main");
                        break;
                    case "tabPage2":
                        bc.ReadDefaultsXmlTodgv("Assistant Scale", dgvA, 1);
                        dgvA.EndEdit();
                        this.SaveSystemParameter("IOConfig_Assistant");
                        break;
                    case "tabPage3":
                        bc.ReadDefaultsXmlTodgv("Liquid Scale", dgvL, 1);
                        dgvL.EndEdit();
                        this.SaveSystemParameter("IOConfig_Liquid");
                        break;
                    case "tabPage4":
                        bc.ReadDefaultsXmlTodgv("Rubber Scale", dgvR, 1);
                        dgvR.EndEdit();
                        this.SaveSystemParameter("IOConfig_Rubber");
                        break;
                    case "tabPage5":
                        bc.ReadDefaultsXmlTodgv("Mixer", dgvB, 1);
                        dgvB.EndEdit();
                        this.SaveSystemParameter("IOConfig_Banbury");
                        break;
                    case "tabHLMixer":
                        bc.ReadDefaultsXmlTodgv("HLMixer", dgvHighMxier, 1);
                        dgvHighMxier.EndEdit();
                        this.SaveSystemParameter("IOConfig_HighLowMixer");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }

        /// <summary>
        /// 设置加料顺序参数小数位数和设置值
        /// </summary>
        private void dgvOther_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // This grid's digit column is OtDecimalDigit, not a DecimalDigits name with a
                // suffix as in the other grids.
                if (dgvOther.Rows[e.RowIndex].Cells["OtDecimalDigit"].Value == null) return;
                int iDigit = int.Parse(dgvOther.Rows[e.RowIndex].Cells["OtDecimalDigit"].Value.ToString());
                // Example: 10.05 with one digit gives 10.0, the even neighbour.
                dgvOther.Rows[e.RowIndex].Cells["IOValueO"].Value = string.IsNullOrWhiteSpace(dgvOther.Rows[e.RowIndex].Cells["IOValueO"].Value.ToString()) ? 0 : Math.Round(decimal.Parse(dgvOther.Rows[e.RowIndex].Cells["IOValueO"].Value.ToString()), iDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, LogType.OperationRecord);
            }
        }
        /*当前dgv加载错误*/
        private void dgvOther_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // dgvOther reports bad cell input the same way as dgvM.
            MessageBox.Show(e.Exception.Message);
        }
    }
}
