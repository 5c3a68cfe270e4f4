/*
 * Builds a one-light OPC write group from the channel's "PCLightsSignal" template group and writes
 * a fixed on/off value to it, retrying until the write succeeds. The constructor stores its
 * arguments and starts a background load. That load copies the template group, keeps only the
 * items for this light, creates the server group, and hooks both its write-complete event and a
 * 90-unit countdown. LightsSignalWrite depends on the group and countdown that the load assigns:
 * it sets every item, starts the countdown and issues an async write. A failed completion or an
 * expired countdown calls LightsSignalWrite again.
 */
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace OPC.AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// 灯号PC信号
    /// </summary>
    public class LightsSignalEx
    {
        /// <summary>
        /// Replaced with a fresh list before each log entry, so each log call receives exactly one
        /// line.
        /// </summary>
        private ArrayList arrLog;

        private IOPCServer IOPCServer;
        private Channel<Group<Item>> IDeviceChannel;
        /// <summary>
        /// Serves as the write timeout: started before each async write and stopped when a
        /// completion arrives.
        /// </summary>
        private Dountdown DountdownlightEnum;

        private IOPCGroup IOPCGroupLightsSignal;
        private Group<Item> OPCGroupLightsSignal;

        private SystemEnum.LightsSignalEnum lightEnum;
        /// <summary>
        /// The value this instance always writes: true becomes 1 and false becomes 0, and it also
        /// selects the transaction ID.
        /// </summary>
        private Boolean value = false;

        public LightsSignalEx(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemEnum.LightsSignalEnum lightEnum, Boolean value)
        {
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.lightEnum = lightEnum;
            this.value = value;
            // The load runs on a background worker, so the constructor returns before the group
            // and countdown exist.
            InitLoadLightsSignal();
        }

        public void InitLoadLightsSignal()
        {
            try
            {
                #region 基础数据加载

                using (BackgroundWorker BWorkerMain = new BackgroundWorker())
                {
                    BWorkerMain.DoWork += (send, args) =>
                    {
                        try
                        {
                            // If no template group has this name, FirstOrDefault returns null and
                            // the next line throws; the catch logs the error and the group stays
                            // unassigned.
                            Group<Item> GroupLightsSignal = IDeviceChannel.ListItems.Where(n => n.Name == "PCLightsSignal").FirstOrDefault();

                            OPCGroupLightsSignal = new Group<Item>();
                            // The name is made distinct per light and value, for example the
                            // template name plus the enum name plus "True".
                            OPCGroupLightsSignal.Name = GroupLightsSignal.Name + lightEnum.ToString() + value.ToString();
                            OPCGroupLightsSignal.ListItems = new List<Item>();
                            OPCGroupLightsSignal.IsSubscribed = GroupLightsSignal.IsSubscribed;
                            OPCGroupLightsSignal.Write = GroupLightsSignal.Write;
                            // Offsets the template ID by 5000 plus the light's number. With a
                            // template ID of 100 and light 3, this gives 5103. Writes send 5103
                            // for true and 7103 (plus 2000) for false.
                            OPCGroupLightsSignal.TransactionID = GroupLightsSignal.TransactionID + 5000 + (Int32)lightEnum;
                            OPCGroupLightsSignal.DataChange = GroupLightsSignal.DataChange;
                            OPCGroupLightsSignal.Read = GroupLightsSignal.Read;
                            OPCGroupLightsSignal.Sort = GroupLightsSignal.Sort;
                            OPCGroupLightsSignal.UpdateRate = GroupLightsSignal.UpdateRate;

                            foreach (Item Litem in GroupLightsSignal.ListItems)
                            {
                                // Only items whose ClientHandle equals the light's enum number are
                                // copied; if none match, the group is created with no items.
                                if ((Int32)lightEnum == Litem.ClientHandle)
                                {
                                    Item I = new Item();
                                    I.Byte = Litem.Byte;
                                    I.ClientHandle = Litem.ClientHandle;
                                    I.DecimalDigit = Litem.DecimalDigit;
                                    // Prefixes the channel name and a dot to form the item address
                                    // used on the server.
                                    I.ItemID = IDeviceChannel.Name + "." + Litem.ItemID;
                                    I.Name = Litem.Name;
                                    I.ServerHandle = 0;
                                    I.Type = Litem.Type;

                                    OPCGroupLightsSignal.ListItems.Add(I);
                                }
                            }

                            // No data-change handler is given, since the group is used only for
                            // writing.
                            IOPCGroupLightsSignal = IOPCServer.CreateGroup(OPCGroupLightsSignal, (DataChangeEventHandler)null);
                            IOPCGroupLightsSignal.AsyncWriteComplete += IOPCGroupLightsSignal_AsyncWriteComplete;

                            //赋值倒计时时间
                            DountdownlightEnum = new Dountdown(90);
                            //倒计时时间完成
                            DountdownlightEnum.TimeElapsedComplete += DountdownlightEnum_TimeElapsedComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
                        }
                    };

                    BWorkerMain.RunWorkerCompleted += (send, args) =>
                    {
                        BWorkerMain.Dispose();
                    };

                    BWorkerMain.RunWorkerAsync();
                }
                #endregion
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// 给灯号信号赋值
        /// </summary>
        public void LightsSignalWrite()
        {
            try
            {
                var task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入灯号值{0},{1}", lightEnum, value));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PLC, "PCLightsSignal");

                        // Every item in the group receives the same value, 1 or 0.
                        IOPCGroupLightsSignal.DeviceGroup.ListItems.ForEach(v => v.Value = value ? 1 : 0);

                        //启用倒计超时功能
                        DountdownlightEnum.Start(new object[0]);

                        // The countdown is started before the write, so a completion that never
                        // arrives still triggers a retry. The transaction ID separates true writes
                        // (base ID) from false writes (base ID plus 2000).
                        IOPCGroupLightsSignal.AsyncWrite(IOPCGroupLightsSignal.DeviceGroup.ListItems.ToArray(), value ? OPCGroupLightsSignal.TransactionID : OPCGroupLightsSignal.TransactionID + 2000);


                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入灯号值{0},{1}结束", lightEnum, value));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PLC, "PCLightsSignal");
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
                    }
                });

                // Runs on the thread pool and returns immediately. The "结束" log line means the
                // request was issued, not that the device confirmed it.
                task.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }


        /// <summary>
        /// 异步写入数据完成
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void IOPCGroupLightsSignal_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                //写入成功 停止倒计时功能
                DountdownlightEnum.Stop();

                // Counts as success only when a result array arrived and every item's ResultID is
                // true. A null array or any false item leads to another write.
                if (ItemValues != null && ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入灯号值成功");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PLC, "PCLightsSignal");
                }
                else
                {
                    // Retries have no count limit; each retry starts the countdown again.
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入灯号值失败,重新写入");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PLC, "PCLightsSignal");

                    //写入失败 重新写入
                    LightsSignalWrite();
                }
              
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }

          /// <summary>
        /// 倒计时时间完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void DountdownlightEnum_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // Fires only when no completion stopped the countdown within its time, and it
                // sends the same value again.
                arrLog = new ArrayList();
                arrLog.Add("PC 写入灯号值失败,写入超时,重新写入");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PLC, "PCLightsSignal");

                //超时写入失败 重新写入
                LightsSignalWrite();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }
    }
}
