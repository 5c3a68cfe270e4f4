/*
 * Shows a window of tank controls and keeps them live. On load it reads a tank table from
 * B_TanksConfig and builds an upper grid of powder tanks and a lower grid of liquid tanks. Each
 * tank's low-level, lock and stock values are bound to properties of the shared TanksNotify
 * object. Tank rows are picked by ChannelType according to the master and assistant scale types in
 * Common.Mtd. The shared object's FoolProofingOpen flag is set true after a successful load and
 * false when the window closes, and every failure is written to the error log rather than shown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using Common;
using System.Data;
using AutoScale.BLL.AWS;
using CustomControl;

namespace OPC.AutoWeighingSystem
{
    /// <summary>
    /// 防呆
    /// </summary>
    public partial class FoolProofing : Window
    {
        /// <summary>
        /// Source of the tank table; it is read once, in Window_Loaded, and no other member uses
        /// it.
        /// </summary>
        B_TanksConfig bTanksConfig = new B_TanksConfig();

        /// <summary>
        /// Shared real-time tank object: it becomes the DataContext that the tank bindings resolve
        /// against, and it carries the FoolProofingOpen flag this window raises and clears.
        /// </summary>
        private TanksNotify TanksRealTime;

        public FoolProofing(TanksNotify tanksRealTime)
        {
            // 初始化界面
            InitializeComponent();

            TanksRealTime = tanksRealTime;
        }

        #region 窗体事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If this returns null, reading Rows throws and the catch logs it. Neither the
                // DataContext nor the open flag is then set, so the window stays empty.
                DataTable dtTanks = bTanksConfig.GetTanksAndQty();

                // With an empty table no label or tank control is built, but the DataContext and
                // open flag are still set below.
                if (dtTanks.Rows.Count > 0)
                {
                    InitLoadBucket(dtTanks);
                }

                // The bindings made in InitLoadBucket have no explicit Source, so they resolve
                // against the DataContext they inherit; assigning it after the controls exist is
                // enough for them to pick up values.
                GridBody.DataContext = TanksRealTime;

                // Reached only when everything above succeeded; an exception earlier leaves the
                // flag as it was.
                TanksRealTime.FoolProofingOpen = true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.外部调用);
            }
        }

        /// <summary>
        /// 关闭页面
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Clears the flag raised in Window_Loaded, whether or not loading got that far.
                TanksRealTime.FoolProofingOpen = false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.外部调用);
            }
        }
        #endregion

        #region 初始化加载桶
        /// <summary>
        /// Builds each grid as a label control in column 0 followed by one tank control per
        /// selected row in columns 1, 2 and so on. An exception stops the rest of the build, but
        /// controls already added stay in their grids.
        /// </summary>
        void InitLoadBucket(DataTable dtTanks)
        {
            try
            {
                CustomControl.ccFTank ccPTank = new ccFTank();
                CustomControl.ccFTank ccLTank = new ccFTank();

                // The upper label control is made only when the scale type string contains 'P'.
                // Its texts are dynamic resource references, so they follow whichever resource
                // dictionary is current.
                if (Common.Mtd.ScaleType.Contains('P'))
                {
                    ccPTank = new ccFTank();
                    ccPTank.SetResourceReference(ccFTank.TankNoProperty, "TankNo");
                    ccPTank.SetResourceReference(ccFTank.MaterialNoProperty, "MaterialCode");
                    ccPTank.SetResourceReference(ccFTank.MaterialStockProperty, "MaterialStock");
                    ccPTank.SetResourceReference(ccFTank.ChannelNoProperty, "W0267");

                    ccPTank.OutsideCornerRadius = new CornerRadius(3, 3, 3, 3);
                    ccPTank.OutsideThickness = new Thickness(2, 2, 0, 2);
                    ccPTank.InsideCornerRadius = new CornerRadius(1.5);
                    ccPTank.InsideThickness = new Thickness(2, 2, 1, 2);
                    ccPTank.RowLineWidth3 = 1;
                    ccPTank.RowContentWidth4 = 1;

                    Grid.SetColumn(ccPTank, 0);
                    Grid.SetRow(ccPTank, 0);
                    GridHBucketBody.Children.Add(ccPTank);


                    // Adds the star row and the first star column. Each tank added below
                    // contributes one more star column, so all columns share the width equally.
                    GridHBucketBody.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                    GridHBucketBody.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                }

                // The lower label control follows the same pattern for 'L' and goes into
                // GridLBucketBody.
                if (Common.Mtd.ScaleType.Contains('L'))
                {
                    if (Common.Mtd.ScaleType.Contains('P'))
                        ccPTank.OutsideThickness = new Thickness(2, 2, 0, 2);

                    ccLTank = new ccFTank();
                    ccLTank.SetResourceReference(ccFTank.TankNoProperty, "TankNo");
                    ccLTank.SetResourceReference(ccFTank.MaterialNoProperty, "MaterialCode");
                    ccLTank.SetResourceReference(ccFTank.MaterialStockProperty, "MaterialStock");
                    ccLTank.SetResourceReference(ccFTank.ChannelNoProperty, "W0267");

                    ccLTank.OutsideCornerRadius = new CornerRadius(3, 3, 0, 3);
                    ccLTank.OutsideThickness = new Thickness(2, 2, 0, 2);
                    ccLTank.InsideCornerRadius = new CornerRadius(1.5);
                    ccLTank.InsideThickness = new Thickness(2, 2, 1, 2);
                    ccLTank.RowLineWidth3 = 1;
                    ccLTank.RowContentWidth4 = 1;

                    Grid.SetColumn(ccLTank, 0);
                    Grid.SetRow(ccLTank, 2);
                    GridLBucketBody.Children.Add(ccLTank);


                    GridLBucketBody.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) });
                    GridLBucketBody.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                }

                CustomControl.ccFTank ccTank;

                #region 
                DataRow[] dr;

                // Both filters use DataTable.Select expression syntax on the ChannelType column; a
                // table without that column makes Select throw into the catch.
                String P_B = "";
                String L_B = "";

                // 主秤 包装秤为粉
                if (Common.Mtd.MasterScaleType == "P")
                {
                    // Example: master "P" with assistant "P" puts ChannelType 1 and 2 in the upper
                    // grid, and master "P" alone puts only 1. Any other master leaves P_B empty,
                    // so the upper loop is skipped.
                    if (Common.Mtd.AssistantScaleType == "P")
                        P_B = " ChannelType= 1 or ChannelType= 2";
                    else
                        P_B = " ChannelType= 1";

                }

                if (!String.IsNullOrWhiteSpace(P_B))
                {
                    dr = dtTanks.Select(P_B);

                    // Shows at most 12 tanks: with 15 matching rows only the first 12, in the
                    // order Select returns, are used. Column i holds row i-1 because column 0
                    // belongs to the label control.
                    for (int i = 1; i <= (dr.Count() > 12 ? 12 : dr.Count()); i++)
                    {
                        GridHBucketBody.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                        ccTank = new ccFTank();
                        ccTank.OutsideCornerRadius = new CornerRadius(3, 3, 3, 3);
                        ccTank.OutsideThickness = new Thickness(0, 2, 0, 2);
                        ccTank.InsideCornerRadius = new CornerRadius(1.5);
                        ccTank.InsideThickness = new Thickness(1, 2, 1, 2);
                        ccTank.RowLineWidth3 = 1;
                        ccTank.RowContentWidth4 = 1;

                        // Only the tank where i equals the row count gets the right-hand closing
                        // border; with 5 rows that is the one in column 5. When more than 12 rows
                        // match, i never reaches the count, so no tank gets it.
                        if (i == dr.Count())
                        {
                            ccTank.InsideThickness = new Thickness(1, 2, 2, 2);
                            ccTank.OutsideThickness = new Thickness(0, 2, 2, 2);
                        }

                        ccTank.ShowBucketLock = Visibility.Visible;
                        ccTank.TankNo = dr[i - 1]["BucketNo"].ToString();
                        ccTank.ChannelNo = dr[i - 1]["ChannelNo"].ToString();
                        ccTank.MaterialNo = dr[i - 1]["MaterialNo"].ToString();

                        // 主秤包装秤一定是1号
                        Int32 iDeviceNo = 1;
                        // Convert.ToInt32 throws on a non-numeric PlcBucketNo, which ends the
                        // whole build through the catch.
                        Int32 plcBucketNo = Convert.ToInt32(dr[i - 1]["PlcBucketNo"].ToString());
                        // Example: device 1 with PlcBucketNo 5 formats to
                        // "TankNotify_N105.LowLevel", and PlcBucketNo 12 gives "N112". The lock
                        // binding feeds BucketUnLockProperty from the BucketLock property.
                        ccTank.SetBinding(ccFTank.LowLevelProperty, string.Format("TankNotify_N{0:0}{1:00}.LowLevel", iDeviceNo, plcBucketNo));
                        ccTank.SetBinding(ccFTank.BucketUnLockProperty, string.Format("TankNotify_N{0:0}{1:00}.BucketLock", iDeviceNo, plcBucketNo));
                        ccTank.SetBinding(ccFTank.MaterialStockProperty, string.Format("TankNotify_N{0:0}{1:00}.BucketStock", iDeviceNo, plcBucketNo));

                        Grid.SetColumn(ccTank, i);
                        Grid.SetRow(ccTank, 0);
                        GridHBucketBody.Children.Add(ccTank);
                    }
                }

                // 副秤 液料秤
                if (Common.Mtd.AssistantScaleType == "L")
                    L_B = " ChannelType= 2 or ChannelType= 3";
                else
                    L_B = "ChannelType= 3";

                if (!String.IsNullOrWhiteSpace(L_B))
                {
                    dr = dtTanks.Select(L_B);

                    // Same layout rules as the upper loop, but capped at 8 tanks and placed in
                    // GridLBucketBody.
                    for (int i = 1; i <= (dr.Count() > 8 ? 8 : dr.Count()); i++)
                    {
                        GridLBucketBody.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                        ccTank = new ccFTank();
                        ccTank.OutsideCornerRadius = new CornerRadius(3, 3, 3, 3);
                        ccTank.OutsideThickness = new Thickness(0, 2, 0, 2);
                        ccTank.InsideCornerRadius = new CornerRadius(1.5);
                        ccTank.InsideThickness = new Thickness(1, 2, 1, 2);
                        ccTank.RowLineWidth3 = 1;
                        ccTank.RowContentWidth4 = 1;

                        if (i == dr.Count())
                        {
                            ccTank.InsideThickness = new Thickness(1, 2, 2, 2);
                            ccTank.OutsideThickness = new Thickness(0, 2, 2, 2);
                        }

                        ccTank.ShowBucketLock = Visibility.Visible;
                        ccTank.TankNo = dr[i - 1]["BucketNo"].ToString();
                        ccTank.ChannelNo = dr[i - 1]["ChannelNo"].ToString();
                        ccTank.MaterialNo = dr[i - 1]["MaterialNo"].ToString();

                        // Liquid tanks bind under device 3, so PlcBucketNo 4 gives
                        // "TankNotify_N304.BucketStock".
                        Int32 iDeviceNo = 3;
                        Int32 plcBucketNo = Convert.ToInt32(dr[i - 1]["PlcBucketNo"].ToString());
                        ccTank.SetBinding(ccFTank.LowLevelProperty, string.Format("TankNotify_N{0:0}{1:00}.LowLevel", iDeviceNo, plcBucketNo));
                        ccTank.SetBinding(ccFTank.BucketUnLockProperty, string.Format("TankNotify_N{0:0}{1:00}.BucketLock", iDeviceNo, plcBucketNo));
                        ccTank.SetBinding(ccFTank.MaterialStockProperty, string.Format("TankNotify_N{0:0}{1:00}.BucketStock", iDeviceNo, plcBucketNo));

                        Grid.SetColumn(ccTank, i);
                        Grid.SetRow(ccTank, 0);
                        GridLBucketBody.Children.Add(ccTank);
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.外部调用);
            }
        }
        #endregion
    }
}
