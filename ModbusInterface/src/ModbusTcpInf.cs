/*
 * Connects a named device-service entry from DeviceService.xml to a PLC and to a Modbus TCP
 * server. A background thread starts a read cycle about once a second. Each cycle reads the
 * configured device groups one at a time through FatekProtocol, and each completion callback
 * stores the returned values in the RealTimeValueClass tables, then issues the read for the next
 * group. So iFlag (current group) and iReading (cycle in progress) are shared by the poll loop and
 * the callback chain. Separately, any change to blWO rewrites work-order bits and registers in the
 * same tables, and the server's refresh notice is passed on through CustomFunCodeRefreshWOEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Common;
using ModbusTCP.DTC;
using DeviceService;

namespace ModbusInterface
{
    public class ModbusTcpInf : IDisposable
    {
        string xmlFilePath = string.Empty;

        XmlDocument xd = new XmlDocument();

        /// <summary>
        /// Cleared by Dispose(true); the poll loop checks it once per pass, so it ends after its
        /// current sleep.
        /// </summary>
        bool isRun = true;

        /// <summary>
        /// The single entry chosen by name in the constructor; its groups drive every read cycle.
        /// </summary>
        DeviceServiceModel dsm;

        IOModel iom;

        FatekProtocol fpScan;

        Thread ScanThread;

        mbtServer ms;

        /// <summary>
        /// Index into dsm.ListDeviceGroup of the group being read; 0 means the first group is next,
        /// and a value equal to the group count ends the cycle.
        /// </summary>
        int iFlag = 0;

        /// <summary>
        /// 1 while a read cycle is in progress, so the poll loop does not start a second one.
        /// </summary>
        int iReading = 0;

        List<DeviceModel> ltDM;

        public delegate void CustomFunCodeRefreshWOArgs();
        public event CustomFunCodeRefreshWOArgs CustomFunCodeRefreshWOEvent;

        /// <summary>
        /// Work-order fields by position; the ListChanged handler reads entries 0 to 23 on any
        /// change, so it needs at least 24 entries.
        /// </summary>
        public BindingList<string> blWO = new BindingList<string>();

        #region OPCCS
        DeviceServiceEx.IOPCServer IOPCServer;

        DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;
        #endregion

        /// <summary>
        /// Throws if the XML file cannot be loaded or no entry has Name equal to DeviceServiceName,
        /// since First finds no match; in both cases neither the server nor the scan thread is
        /// started.
        /// </summary>
        public ModbusTcpInf(int CommType, string DeviceServiceName)
        {
            try
            {

                xmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\DeviceService.xml";
                xd.Load(xmlFilePath);
                // Deserializes the whole file as a list of DeviceServiceModel and keeps only the
                // first entry whose Name matches; later entries with the same name are ignored.
                dsm = ((List<DeviceServiceModel>)new XmlSerializer(typeof(List<DeviceServiceModel>)).Deserialize(new XmlNodeReader(xd))).First(o => o.Name == DeviceServiceName);

                //接受Modbus命令
                ms = new mbtServer();
                // The handler is attached before RunSocketServer, so it is already in place once
                // the server runs.
                ms.CustomFunCodeRefreshWOEvent += new mbtServer.ParamEventArgs3(CustomFunCodeRefreshWO);

                ms.RunSocketServer();

                // Background thread, so it does not keep the process alive when the foreground
                // threads end.
                ScanThread = new Thread(StartScan0) { IsBackground = true };
                ScanThread.Start();
                // Subscribed last, so changes to blWO made before this point do not reach the
                // tables.
                blWO.ListChanged += blWO_ListChanged;

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the whole blWO list into the tables on every change, whatever item changed.
        /// Entries 0 to 9 become status bits, true only for exactly "Y". Text entries are split
        /// across the registers sharing a Title. Numeric entries go through Int16.Parse, so a value
        /// outside -32768 to 32767, such as "40000", throws OverflowException, and text that is not
        /// a number throws FormatException; both are rethrown to the code that changed the list.
        /// </summary>
        private void blWO_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                IOModel iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale01Weighing").FirstOrDefault();
                iom.BitValue = blWO[0] == "Y";
                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale01Discharging").FirstOrDefault();
                iom.BitValue = blWO[1] == "Y";
                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale01RelayTankDischarging").FirstOrDefault();
                iom.BitValue = blWO[2] == "Y";

                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale02Weighing").FirstOrDefault();
                iom.BitValue = blWO[3] == "Y";
                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale02Discharging").FirstOrDefault();
                iom.BitValue = blWO[4] == "Y";
                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale02RelayTankDischarging").FirstOrDefault();
                iom.BitValue = blWO[5] == "Y";

                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale03Weighing").FirstOrDefault();
                iom.BitValue = blWO[6] == "Y";
                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale03Discharging").FirstOrDefault();
                iom.BitValue = blWO[7] == "Y";
                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale03RelayTankDischarging").FirstOrDefault();
                iom.BitValue = blWO[8] == "Y";

                iom = RealTimeValueClass.blInputStatus.Where(o => o.Title == "RubberScaleDischarging").FirstOrDefault();
                iom.BitValue = blWO[9] == "Y";

                // Text goes two characters per register, in table order, across every register
                // with this Title. Example: "WO123" fills three registers with "WO", "12" and "3";
                // registers past the end of the text are blanked.
                List<IOModel> ltIOModel = RealTimeValueClass.blInputReg.Where(o => o.Title == "WorkOrder").ToList();
                string sWorkOrder = blWO[10];
                foreach (IOModel ioModel in ltIOModel)
                {
                    if (sWorkOrder.Length > 1)
                    {
                        ioModel.StringValue = sWorkOrder.Substring(0, 2);
                        sWorkOrder = sWorkOrder.Substring(2);
                    }
                    else
                    {
                        ioModel.StringValue = sWorkOrder;
                        sWorkOrder = string.Empty;
                    }
                }

                // Same two-character split as WorkOrder; text beyond two characters per register
                // is cut off, so "ABCDE" over two FormulaCode registers gives "AB" and "CD" and
                // drops "E".
                ltIOModel = RealTimeValueClass.blInputReg.Where(o => o.Title == "FormulaCode").ToList();
                string sFormulaCode = blWO[11];
                foreach (IOModel ioModel in ltIOModel)
                {
                    if (sFormulaCode.Length > 1)
                    {
                        ioModel.StringValue = sFormulaCode.Substring(0, 2);
                        sFormulaCode = sFormulaCode.Substring(2);
                    }
                    else
                    {
                        ioModel.StringValue = sFormulaCode;
                        sFormulaCode = string.Empty;
                    }
                }

                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "PlanBatch").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[12]);
                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "ActualBatch").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[13]);
                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "RubberScaleBatch").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[14]);

                ltIOModel = RealTimeValueClass.blInputReg.Where(o => o.Title == "BanburyFormulaCode").ToList();
                string sBanburyFormulaCode = blWO[15];
                foreach (IOModel ioModel in ltIOModel)
                {
                    if (sBanburyFormulaCode.Length > 1)
                    {
                        ioModel.StringValue = sBanburyFormulaCode.Substring(0, 2);
                        sBanburyFormulaCode = sBanburyFormulaCode.Substring(2);
                    }
                    else
                    {
                        ioModel.StringValue = sBanburyFormulaCode;
                        sBanburyFormulaCode = string.Empty;
                    }
                }
                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "BanburyPlanBatch").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[16]);
                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "BanburyActualBatch").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[17]);

                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale01WeighingTank").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[18]);
                // Each scale's tank number is one Int16 register, while its PN text uses the same
                // two-character split over all registers with that Title.
                ltIOModel = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale01WeighingPN").ToList();
                string sWeighingPN = blWO[19];
                foreach (IOModel ioModel in ltIOModel)
                {
                    if (sWeighingPN.Length > 1)
                    {
                        ioModel.StringValue = sWeighingPN.Substring(0, 2);
                        sWeighingPN = sWeighingPN.Substring(2);
                    }
                    else
                    {
                        ioModel.StringValue = sWeighingPN;
                        sWeighingPN = string.Empty;
                    }
                }

                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale02WeighingTank").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[20]);
                ltIOModel = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale02WeighingPN").ToList();
                sWeighingPN = blWO[21];
                foreach (IOModel ioModel in ltIOModel)
                {
                    if (sWeighingPN.Length > 1)
                    {
                        ioModel.StringValue = sWeighingPN.Substring(0, 2);
                        sWeighingPN = sWeighingPN.Substring(2);
                    }
                    else
                    {
                        ioModel.StringValue = sWeighingPN;
                        sWeighingPN = string.Empty;
                    }
                }
                iom = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale03WeighingTank").FirstOrDefault();
                iom.Int16Value = Int16.Parse(blWO[22]);
                ltIOModel = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale03WeighingPN").ToList();
                sWeighingPN = blWO[23];
                foreach (IOModel ioModel in ltIOModel)
                {
                    if (sWeighingPN.Length > 1)
                    {
                        ioModel.StringValue = sWeighingPN.Substring(0, 2);
                        sWeighingPN = sWeighingPN.Substring(2);
                    }
                    else
                    {
                        ioModel.StringValue = sWeighingPN;
                        sWeighingPN = string.Empty;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Poll loop run on ScanThread; the protocol object is created and its completion event
        /// hooked before the first read is issued.
        /// </summary>
        private void StartScan0()
        {
            try
            {
                fpScan = new FatekProtocol();
                fpScan.ReadSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(fpScan_ReadSeriesDataComplete);

                while (isRun)
                {
                    // With no groups configured the loop ends and the thread exits; groups added
                    // later are not polled.
                    if (dsm.ListDeviceGroup.Count > 0)
                    {
                        // A cycle starts only when the previous one has wrapped iFlag back to 0
                        // and iReading is swapped from 0 to 1 atomically; while a cycle is still
                        // chaining through groups, one of the tests fails and the loop just
                        // sleeps.
                        if (iFlag == 0 && Interlocked.CompareExchange(ref iReading, 1, 0) == 0) ReadPLC();
                    }
                    else
                    {
                        break;
                    }

                    // One-second pause between checks, so a new cycle starts at most about a
                    // second after the last one ends.
                    Thread.Sleep(1000);

                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and ends the loop, and with it polling.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MyApp);
            }
        }

        /// <summary>
        ///  循环读
        /// </summary>
        private void ReadPLC()
        {
            try
            {
                // Running past the last group ends the cycle: iFlag returns to 0 and iReading is
                // released, which lets the poll loop start the next cycle. Example: with 3 groups,
                // indexes 0, 1 and 2 are read, and the call with iFlag 3 ends the cycle.
                if (iFlag >= dsm.ListDeviceGroup.Count)
                {
                    iFlag = 0;
                    Interlocked.Exchange(ref iReading, 0);
                    return;
                }
                // Groups with IOType "M" are read with RD_M, any other value with RD_D; both pass
                // the group's start address and Length, and the values come back through the
                // ReadSeriesDataComplete event handled by fpScan_ReadSeriesDataComplete.
                if (dsm.ListDeviceGroup[iFlag].IOType == "M")
                    fpScan.ReadSeriesData(dsm.IP, int.Parse(dsm.Port), dsm.StationNo, CommandCode.RD_M, dsm.ListDeviceGroup[iFlag].IO_Address, dsm.ListDeviceGroup[iFlag].Length);
                else
                    fpScan.ReadSeriesData(dsm.IP, int.Parse(dsm.Port), dsm.StationNo, CommandCode.RD_D, dsm.ListDeviceGroup[iFlag].IO_Address, dsm.ListDeviceGroup[iFlag].Length);
            }
            catch (Exception ex)
            {
                // A failed request, such as a Port that is not a number, releases iReading and is
                // logged; iFlag is left unchanged.
                Interlocked.Exchange(ref iReading, 0);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MyApp);
            }
        }

        /// <summary>
        /// Handles the values for the group at iFlag, keyed by PLC IO address. It then calls
        /// ReadPLC, so the reads of one cycle form a chain of request and callback that ends when
        /// ReadPLC finds iFlag past the last group.
        /// </summary>
        void fpScan_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kvp in pointValue)
                    {
                        // Looked up among the devices of the current group only, so iFlag must
                        // still point at the group just read.
                        DeviceModel dm = dsm.ListDeviceGroup[iFlag].ListDevice.Where(o => o.IO_Address == kvp.Key).FirstOrDefault();

                        // Addresses that no device lists are skipped.
                        if (dm == null) continue;
                        // The function code picks the table: 01 coils, 02 input status, 03 holding
                        // registers, 04 input registers; entries are matched on ModbusAddress, and
                        // any other code is ignored.
                        switch (dm.FunctionCode)
                        {
                            case "01":
                                IOModel iom1 = RealTimeValueClass.blCoilStatus.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                // Only the text "1" sets the bit; any other value clears it.
                                if (iom1 != null) iom1.BitValue = kvp.Value == "1" ? true : false;
                                break;
                            case "02":
                                IOModel iom2 = RealTimeValueClass.blInputStatus.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                if (iom2 != null) iom2.BitValue = kvp.Value == "1" ? true : false;
                                break;
                            case "03":
                                IOModel iom3 = RealTimeValueClass.blHoldingReg.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                // This continue moves on to the next returned address, not just
                                // out of the switch.
                                if (iom3 == null) continue;

                                switch (dm.DataType)
                                {
                                    case "REAL":
                                        // REAL scales the converted value down by Decimals places,
                                        // so a converted 1234 with Decimals 2 becomes 12.34; DINT
                                        // stores the converted value as is, and any other DataType
                                        // leaves the entry unset.
                                        iom3.FloatValue = (float)(FunctionHelper.GetIns().Convert16To10(kvp.Value, true) / Math.Pow(10, dm.Decimals));
                                        break;
                                    case "INT":
                                        iom3.Int16Value = (Int16)FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                        break;
                                    case "DINT":
                                        iom3.IntValue = FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                        break;
                                }
                                break;
                            case "04":
                                IOModel iom4 = RealTimeValueClass.blInputReg.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                if (iom4 == null) continue;

                                switch (dm.DataType)
                                {
                                    case "REAL":
                                        // Same conversions as the holding-register case.
                                        iom4.FloatValue = (float)(FunctionHelper.GetIns().Convert16To10(kvp.Value, true) / Math.Pow(10, dm.Decimals));
                                        break;
                                    case "INT":
                                        iom4.Int16Value = (Int16)FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                        break;
                                    case "DINT":
                                        iom4.IntValue = FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                        break;
                                }
                                break;
                        }

                    }

                    // The group advances only when values came back; an empty result leaves iFlag
                    // in place, so the next ReadPLC asks for the same group again.
                    iFlag++;
                }

                ReadPLC();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MyApp);
                // A failure while storing values skips the rest of this group and still moves on,
                // keeping the chain going.
                iFlag++;
                ReadPLC();
            }
        }

        /// <summary>
        /// Passes the server's refresh notice on to subscribers of CustomFunCodeRefreshWOEvent;
        /// without subscribers it does nothing.
        /// </summary>
        private void CustomFunCodeRefreshWO()
        {
            if (CustomFunCodeRefreshWOEvent != null) CustomFunCodeRefreshWOEvent();

        }

        #region IDisposable 成员
        private bool _disposed = false;
        /// <summary>
        /// Explicit disposal; finalization is suppressed afterwards because the resources are
        /// already released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer path: calls Dispose(false), which releases nothing and only marks the object
        /// disposed.
        /// </summary>
        ~ModbusTcpInf()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            try
            {

                // Repeat calls return here, so the server, protocol and thread are released only
                // once.
                if (_disposed) return;
                if (disposing)
                {
                    // isRun is cleared first so the poll loop stops starting cycles; then the
                    // server and protocol are disposed and the thread aborted, and any exception
                    // in these steps is swallowed.
                    isRun = false;
                    if (ms != null)
                        ms.Dispose();
                    if (fpScan != null)
                        fpScan.Dispose();
                    if (ScanThread != null)
                        ScanThread.Abort();
                }

                _disposed = true;
            }
            catch { }
        }
        #endregion

    }
}
