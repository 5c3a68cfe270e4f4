/*
 * A WPF user control that lets an operator assign numbered bucket slots to six suction units, held
 * in six SuctionSettingNotify objects (M_01 to M_03 and A_01 to A_03) and mirrored by an OPC group
 * called "HelixSuctionSetting" on the machine's device channel. On load it builds the six objects,
 * copies each group item's client handle and a "Type-Name" title into the matching slot, binds one
 * grid to each object, and creates the group with a data-change callback. That callback is the
 * only code here that writes BucketSetting, so the bound state follows what the device reports. A
 * click checks the requested toggle against same-family conflicts and a four-slot limit, then
 * sends one asynchronous write; unloading removes the group.
 */
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// usSuctionSetting.xaml 的交互逻辑
    /// </summary>
    public partial class usSuctionSetting : UserControl
    {
        /// <summary>
        /// Parameterless constructor: it leaves systemSetting null. UserControl_Loaded reads
        /// systemSetting.MachineID before anything else touches the OPC server, so a control built
        /// this way throws inside Loaded. That exception is logged, no channel is chosen, no group
        /// is created and the grids get no DataContext. A usable page therefore has to come from
        /// the constructor that takes a SystemSetting.
        /// </summary>
        public usSuctionSetting()
        {
            // Builds the XAML-defined tree, including the Grid_M_01 to Grid_A_03 elements that
            // Loaded later binds; it must run before any of those names are used.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor used for a working page: the SystemSetting passed here supplies MachineID,
        /// which Loaded turns into a string and compares against each channel's LineNo to pick the
        /// device channel whose items this page reads and writes.
        /// </summary>
        public usSuctionSetting(SystemSetting systemSetting)
        {
            InitializeComponent();
            // Stored only here and never reassigned, so the machine this page serves is fixed for
            // the control's lifetime even though Loaded may run several times.
            this.systemSetting = systemSetting;
        }

        /// <summary>
        /// Server handle copied from OPCSystemSetting in Loaded. Loaded and Unloaded use it to test
        /// for, remove and create the group; it stays null until Loaded reaches the assignment, so
        /// an Unloaded that comes first throws and only writes to the log.
        /// </summary>
        DeviceServiceEx.IOPCServer IOPCServer;
        /// <summary>
        /// Device channel selected in Loaded by matching LineNo to the machine ID. Its Name forms
        /// the group key "&lt;Name&gt;_HelixSuctionSetting" used by ExistGroup and RemoveGroup, and
        /// its child group named "HelixSuctionSetting" supplies the items that Loaded maps onto
        /// slots.
        /// </summary>
        DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;
        /// <summary>
        /// Live OPC group for this page, replaced by CreateGroup each time Loaded succeeds. The
        /// click handler walks its DeviceGroup.ListItems to find the clicked item and sends writes
        /// through its AsyncWrite using its DeviceGroup.TransactionID; if Loaded has not created
        /// it, the click throws and the exception is logged.
        /// </summary>
        DeviceServiceEx.IOPCGroup IOPCGroupManualP;

        /// <summary>
        /// Machine settings given to the second constructor; only MachineID is read, once per
        /// Loaded.
        /// </summary>
        private SystemSetting systemSetting;
        /// <summary>
        /// M-family units. Both numeric switches in this class use the same fixed map: client
        /// handles 1–12 are M_01 slots _01 to _12, 13–24 are M_02 slots, and 25–36 are M_03 slots.
        /// Loaded creates new instances each time and binds them to Grid_M_01, Grid_M_02 and
        /// Grid_M_03.
        /// </summary>
        SuctionSettingNotify M_01;
        SuctionSettingNotify M_02;
        SuctionSettingNotify M_03;
        /// <summary>
        /// A-family units, mapped the same way: handles 37–48 to A_01, 49–60 to A_02 and 61–72 to
        /// A_03. Conflict checks in the click handler compare a unit only with the other two of its
        /// own letter, so an M unit and an A unit may both hold, for example, slot 05.
        /// </summary>
        SuctionSettingNotify A_01;
        SuctionSettingNotify A_02;
        SuctionSettingNotify A_03;

        /// <summary>
        /// Click handler for one slot. It finds the group item whose ClientHandle equals
        /// ClientHanle, computes the new value and writes it. Example with ClientHanle 15: (15 − 1)
        /// / 12 = 1 picks the second unit in the order M_01, M_02, M_03, A_01, A_02, A_03, which is
        /// M_02, and (15 − 1) % 12 + 1 = 3 picks BucketValueNotify_03. The handler never sets
        /// BucketSetting itself; the shown state changes only when DataChangeEventHandler later
        /// receives the new value, so a repeat click before then computes the same write again.
        /// </summary>
        private void ccSuctionBucket_ccClick(int ClientHanle, int BucketNo,int ScaleNo)
        {
            // One try block covers the whole click: a null group, a failed reflection cast in the
            // limit check or a failing write all end in the catch at the bottom, which logs and
            // shows nothing to the operator.
            try
            {
                // Holds at most one item, because the loop below breaks after the first matching
                // handle. If no item in the group has the clicked handle the list stays empty and
                // no write is sent.
                List<DeviceServiceEx.Device.Item> list = new List<DeviceServiceEx.Device.Item>();
                DeviceServiceEx.Device.Item item;
                // Walks the live group items instead of the notify objects so that the item
                // written carries the server-side Byte and DecimalDigit recorded for that handle.
                foreach (var p in this.IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    // Only the first item with this handle is used; if the group somehow held two
                    // items with the same ClientHandle, the later one would never be written.
                    if (p.ClientHandle == ClientHanle)
                    {
                         // A new Item is built instead of writing p back, and only ClientHandle,
                         // Byte and DecimalDigit are taken from p; Value is filled in by the
                         // switch below and is the only field whose content this handler decides.
                         item = new DeviceServiceEx.Device.Item();
                         item.ClientHandle = p.ClientHandle;
                         item.Byte = p.Byte;
                         item.DecimalDigit = p.DecimalDigit;
                        // Chooses the value to write from the fixed handle map. For handles 1–72
                        // it inverts the mapped slot's current BucketSetting, but refuses to turn
                        // a slot on when another unit of the same family already has the same slot
                        // number on. Handles outside 1–72 fall to the default case and get false.
                        switch (p.ClientHandle)
                        {
                            //M-01风机
                            case 1:
                                {
                                    // The conflict check runs only when this slot is currently
                                    // off, that is, when the click would turn it on. Turning a
                                    // slot off skips the check and always proceeds to the write,
                                    // so a slot can be released regardless of what other units
                                    // hold.
                                    if(M_01.BucketValueNotify_01.BucketSetting==false)
                                    {
                                        // Example: clicking handle 1 (M_01 slot 01) while M_03
                                        // slot 01 is already on shows "another fan has already
                                        // been configured with this screw" and returns before
                                        // anything is added to the list, so no write happens. A_01
                                        // to A_03 are not consulted here.
                                        if ((M_02.BucketValueNotify_01.BucketSetting==true) || (M_03.BucketValueNotify_01.BucketSetting==true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    // The written value is the negation of the last reported
                                    // state: false becomes true to assign the slot, true becomes
                                    // false to release it. Because that state comes from
                                    // DataChangeEventHandler, the toggle is relative to what the
                                    // device last reported, not to what was last clicked.
                                    item.Value = !M_01.BucketValueNotify_01.BucketSetting;
                                }
                                break;
                            // Handles 2 to 12 repeat the pattern above for M_01, with the slot
                            // number equal to the handle; handle 2 reads BucketValueNotify_02 of
                            // M_01 and checks M_02 and M_03 at slot 02.
                            case 2:
                                {
                                    if (M_01.BucketValueNotify_02.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_02.BucketSetting == true) || (M_03.BucketValueNotify_02.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    // Same inversion for slot 02: if M_01 slot 02 was reported
                                    // true this writes false and the limit check below is skipped.
                                    item.Value = !M_01.BucketValueNotify_02.BucketSetting;
                                }
                                break;
                            case 3:
                                {
                                    if (M_01.BucketValueNotify_03.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_03.BucketSetting == true) || (M_03.BucketValueNotify_03.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_03.BucketSetting;
                                }
                                break;
                            case 4:
                                {
                                    if (M_01.BucketValueNotify_04.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_04.BucketSetting == true) || (M_03.BucketValueNotify_04.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_04.BucketSetting;
                                }
                                break;
                            case 5:
                                {
                                    if (M_01.BucketValueNotify_05.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_05.BucketSetting == true) || (M_03.BucketValueNotify_05.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_05.BucketSetting;
                                }
                                break;
                            case 6:
                                {
                                    if (M_01.BucketValueNotify_06.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_06.BucketSetting == true) || (M_03.BucketValueNotify_06.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_06.BucketSetting;
                                }
                                break;
                            case 7:
                                {
                                    if (M_01.BucketValueNotify_07.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_07.BucketSetting == true) || (M_03.BucketValueNotify_07.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_07.BucketSetting;
                                }
                                break;
                            case 8:
                                {
                                    if (M_01.BucketValueNotify_08.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_08.BucketSetting == true) || (M_03.BucketValueNotify_08.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_08.BucketSetting;
                                }
                                break;
                            case 9:
                                {
                                    if (M_01.BucketValueNotify_09.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_09.BucketSetting == true) || (M_03.BucketValueNotify_09.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_09.BucketSetting;
                                }
                                break;
                            case 10:
                                {
                                    if (M_01.BucketValueNotify_10.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_10.BucketSetting == true) || (M_03.BucketValueNotify_10.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_10.BucketSetting;
                                }
                                break;
                            case 11:
                                {
                                    if (M_01.BucketValueNotify_11.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_11.BucketSetting == true) || (M_03.BucketValueNotify_11.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_11.BucketSetting;
                                }
                                break;
                            // Last M_01 handle. From the next case on, the slot number is handle −
                            // 12 until 24, so handle 13 returns to slot 01 but on M_02.
                            case 12:
                                {
                                    if (M_01.BucketValueNotify_12.BucketSetting == false)
                                    {
                                        if ((M_02.BucketValueNotify_12.BucketSetting == true) || (M_03.BucketValueNotify_12.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_01.BucketValueNotify_12.BucketSetting;
                                }
                                break;
                            //M-02风机
                            case 13:
                                {
                                    // M_02 block, handles 13–24, slot = handle − 12; for example,
                                    // handle 20 reads M_02.BucketValueNotify_08. The conflict
                                    // partners here are M_01 and M_03 at the same slot number.
                                    if (M_02.BucketValueNotify_01.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_01.BucketSetting == true) || (M_03.BucketValueNotify_01.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_01.BucketSetting;
                                }
                                break;
                            case 14:
                                {
                                    // Handle 14 turns on M_02 slot 02 only if neither M_01 nor
                                    // M_03 has slot 02 on; otherwise the message is shown and the
                                    // method returns.
                                    if (M_02.BucketValueNotify_02.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_02.BucketSetting == true) || (M_03.BucketValueNotify_02.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_02.BucketSetting;
                                }
                                break;
                            case 15:
                                {
                                    if (M_02.BucketValueNotify_03.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_03.BucketSetting == true) || (M_03.BucketValueNotify_03.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_03.BucketSetting;
                                }
                                break;
                            case 16:
                                {
                                    if (M_02.BucketValueNotify_04.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_04.BucketSetting == true) || (M_03.BucketValueNotify_04.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_04.BucketSetting;
                                }
                                break;
                            case 17:
                                {
                                    if (M_02.BucketValueNotify_05.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_05.BucketSetting == true) || (M_03.BucketValueNotify_05.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_05.BucketSetting;
                                }
                                break;
                            case 18:
                                {
                                    if (M_02.BucketValueNotify_06.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_06.BucketSetting == true) || (M_03.BucketValueNotify_06.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_06.BucketSetting;
                                }
                                break;
                            case 19:
                                {
                                    if (M_02.BucketValueNotify_07.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_07.BucketSetting == true) || (M_03.BucketValueNotify_07.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_07.BucketSetting;
                                }
                                break;
                            case 20:
                                {
                                    if (M_02.BucketValueNotify_08.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_08.BucketSetting == true) || (M_03.BucketValueNotify_08.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_08.BucketSetting;
                                }
                                break;
                            case 21:
                                {
                                    if (M_02.BucketValueNotify_09.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_09.BucketSetting == true) || (M_03.BucketValueNotify_09.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_09.BucketSetting;
                                }
                                break;
                            case 22:
                                {
                                    if (M_02.BucketValueNotify_10.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_10.BucketSetting == true) || (M_03.BucketValueNotify_10.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_10.BucketSetting;
                                }
                                break;
                            case 23:
                                {
                                    if (M_02.BucketValueNotify_11.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_11.BucketSetting == true) || (M_03.BucketValueNotify_11.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_11.BucketSetting;
                                }
                                break;
                            case 24:
                                {
                                    if (M_02.BucketValueNotify_12.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_12.BucketSetting == true) || (M_03.BucketValueNotify_12.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_02.BucketValueNotify_12.BucketSetting;
                                }
                                break;
                            //M-03风机
                            case 25:
                                {
                                    // M_03 block, handles 25–36, slot = handle − 24; for example,
                                    // handle 30 reads M_03.BucketValueNotify_06 and is checked
                                    // against M_01 and M_02 at slot 06.
                                    if (M_03.BucketValueNotify_01.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_01.BucketSetting == true) || (M_02.BucketValueNotify_01.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_01.BucketSetting;
                                }
                                break;
                            case 26:
                                {
                                    // Same rule for slot 02 of M_03: a slot already held by M_01
                                    // or M_02 blocks the assignment, while a slot held only by an
                                    // A unit does not.
                                    if (M_03.BucketValueNotify_02.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_02.BucketSetting == true) || (M_02.BucketValueNotify_02.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_02.BucketSetting;
                                }
                                break;
                            case 27:
                                {
                                    if (M_03.BucketValueNotify_03.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_03.BucketSetting == true) || (M_02.BucketValueNotify_03.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_03.BucketSetting;
                                }
                                break;
                            case 28:
                                {
                                    if (M_03.BucketValueNotify_04.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_04.BucketSetting == true) || (M_02.BucketValueNotify_04.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_04.BucketSetting;
                                }
                                break;
                            case 29:
                                {
                                    if (M_03.BucketValueNotify_05.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_05.BucketSetting == true) || (M_02.BucketValueNotify_05.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_05.BucketSetting;
                                }
                                break;
                            case 30:
                                {
                                    if (M_03.BucketValueNotify_06.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_06.BucketSetting == true) || (M_02.BucketValueNotify_06.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_06.BucketSetting;
                                }
                                break;
                            case 31:
                                {
                                    if (M_03.BucketValueNotify_07.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_07.BucketSetting == true) || (M_02.BucketValueNotify_07.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_07.BucketSetting;
                                }
                                break;
                            case 32:
                                {
                                    if (M_03.BucketValueNotify_08.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_08.BucketSetting == true) || (M_02.BucketValueNotify_08.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_08.BucketSetting;
                                }
                                break;
                            case 33:
                                {
                                    if (M_03.BucketValueNotify_09.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_09.BucketSetting == true) || (M_02.BucketValueNotify_09.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_09.BucketSetting;
                                }
                                break;
                            case 34:
                                {
                                    if (M_03.BucketValueNotify_10.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_10.BucketSetting == true) || (M_02.BucketValueNotify_10.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_10.BucketSetting;
                                }
                                break;
                            case 35:
                                {
                                    if (M_03.BucketValueNotify_11.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_11.BucketSetting == true) || (M_02.BucketValueNotify_11.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_11.BucketSetting;
                                }
                                break;
                            case 36:
                                {
                                    if (M_03.BucketValueNotify_12.BucketSetting == false)
                                    {
                                        if ((M_01.BucketValueNotify_12.BucketSetting == true) || (M_02.BucketValueNotify_12.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !M_03.BucketValueNotify_12.BucketSetting;
                                }
                                break;

                            //A-01风机
                            case 37:
                                {
                                    // A_01 block, handles 37–48, slot = handle − 36. From here the
                                    // conflict partners switch to A_02 and A_03; no M unit is read
                                    // in any A case, so the two families keep separate slot
                                    // assignments.
                                    if (A_01.BucketValueNotify_01.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_01.BucketSetting == true) || (A_03.BucketValueNotify_01.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_01.BucketSetting;
                                }
                                break;
                            case 38:
                                {
                                    // Handle 38 is slot 02 of A_01; for example, with A_03 slot 02
                                    // already on, this click stops with the conflict message and
                                    // writes nothing.
                                    if (A_01.BucketValueNotify_02.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_02.BucketSetting == true) || (A_03.BucketValueNotify_02.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_02.BucketSetting;
                                }
                                break;
                            case 39:
                                {
                                    if (A_01.BucketValueNotify_03.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_03.BucketSetting == true) || (A_03.BucketValueNotify_03.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_03.BucketSetting;
                                }
                                break;
                            case 40:
                                {
                                    if (A_01.BucketValueNotify_04.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_04.BucketSetting == true) || (A_03.BucketValueNotify_04.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_04.BucketSetting;
                                }
                                break;
                            case 41:
                                {
                                    if (A_01.BucketValueNotify_05.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_05.BucketSetting == true) || (A_03.BucketValueNotify_05.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_05.BucketSetting;
                                }
                                break;
                            case 42:
                                {
                                    if (A_01.BucketValueNotify_06.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_06.BucketSetting == true) || (A_03.BucketValueNotify_06.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_06.BucketSetting;
                                }
                                break;
                            case 43:
                                {
                                    if (A_01.BucketValueNotify_07.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_07.BucketSetting == true) || (A_03.BucketValueNotify_07.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_07.BucketSetting;
                                }
                                break;
                            case 44:
                                {
                                    if (A_01.BucketValueNotify_08.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_08.BucketSetting == true) || (A_03.BucketValueNotify_08.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_08.BucketSetting;
                                }
                                break;
                            case 45:
                                {
                                    if (A_01.BucketValueNotify_09.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_09.BucketSetting == true) || (A_03.BucketValueNotify_09.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_09.BucketSetting;
                                }
                                break;
                            case 46:
                                {
                                    if (A_01.BucketValueNotify_10.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_10.BucketSetting == true) || (A_03.BucketValueNotify_10.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_10.BucketSetting;
                                }
                                break;
                            case 47:
                                {
                                    if (A_01.BucketValueNotify_11.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_11.BucketSetting == true) || (A_03.BucketValueNotify_11.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_11.BucketSetting;
                                }
                                break;
                            case 48:
                                {
                                    if (A_01.BucketValueNotify_12.BucketSetting == false)
                                    {
                                        if ((A_02.BucketValueNotify_12.BucketSetting == true) || (A_03.BucketValueNotify_12.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_01.BucketValueNotify_12.BucketSetting;
                                }
                                break;
                            //A-02风机
                            case 49:
                                {
                                    // A_02 block, handles 49–60, slot = handle − 48; for example,
                                    // handle 55 reads A_02.BucketValueNotify_07 and checks A_01
                                    // and A_03 at slot 07.
                                    if (A_02.BucketValueNotify_01.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_01.BucketSetting == true) || (A_03.BucketValueNotify_01.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_01.BucketSetting;
                                }
                                break;
                            case 50:
                                {
                                    // Handle 50 is A_02 slot 02; when A_02 already has it on, the
                                    // conflict check is skipped and false is written to release
                                    // it.
                                    if (A_02.BucketValueNotify_02.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_02.BucketSetting == true) || (A_03.BucketValueNotify_02.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_02.BucketSetting;
                                }
                                break;
                            case 51:
                                {
                                    if (A_02.BucketValueNotify_03.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_03.BucketSetting == true) || (A_03.BucketValueNotify_03.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_03.BucketSetting;
                                }
                                break;
                            case 52:
                                {
                                    if (A_02.BucketValueNotify_04.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_04.BucketSetting == true) || (A_03.BucketValueNotify_04.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_04.BucketSetting;
                                }
                                break;
                            case 53:
                                {
                                    if (A_02.BucketValueNotify_05.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_05.BucketSetting == true) || (A_03.BucketValueNotify_05.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_05.BucketSetting;
                                }
                                break;
                            case 54:
                                {
                                    if (A_02.BucketValueNotify_06.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_06.BucketSetting == true) || (A_03.BucketValueNotify_06.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_06.BucketSetting;
                                }
                                break;
                            case 55:
                                {
                                    if (A_02.BucketValueNotify_07.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_07.BucketSetting == true) || (A_03.BucketValueNotify_07.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_07.BucketSetting;
                                }
                                break;
                            case 56:
                                {
                                    if (A_02.BucketValueNotify_08.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_08.BucketSetting == true) || (A_03.BucketValueNotify_08.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_08.BucketSetting;
                                }
                                break;
                            case 57:
                                {
                                    if (A_02.BucketValueNotify_09.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_09.BucketSetting == true) || (A_03.BucketValueNotify_09.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_09.BucketSetting;
                                }
                                break;
                            case 58:
                                {
                                    if (A_02.BucketValueNotify_10.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_10.BucketSetting == true) || (A_03.BucketValueNotify_10.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_10.BucketSetting;
                                }
                                break;
                            case 59:
                                {
                                    if (A_02.BucketValueNotify_11.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_11.BucketSetting == true) || (A_03.BucketValueNotify_11.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_11.BucketSetting;
                                }
                                break;
                            case 60:
                                {
                                    if (A_02.BucketValueNotify_12.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_12.BucketSetting == true) || (A_03.BucketValueNotify_12.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_02.BucketValueNotify_12.BucketSetting;
                                }
                                break;

                            //A-03风机
                            case 61:
                                {
                                    // A_03 block, handles 61–72, slot = handle − 60; the last
                                    // handle, 72, is A_03.BucketValueNotify_12, checked against
                                    // A_01 and A_02 at slot 12.
                                    if (A_03.BucketValueNotify_01.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_01.BucketSetting == true) || (A_02.BucketValueNotify_01.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_01.BucketSetting;
                                }
                                break;
                            case 62:
                                {
                                    // Handle 62 is A_03 slot 02, compared with slot 02 of A_01 and
                                    // A_02 only.
                                    if (A_03.BucketValueNotify_02.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_02.BucketSetting == true) || (A_02.BucketValueNotify_02.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_02.BucketSetting;
                                }
                                break;
                            case 63:
                                {
                                    if (A_03.BucketValueNotify_03.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_03.BucketSetting == true) || (A_02.BucketValueNotify_03.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_03.BucketSetting;
                                }
                                break;
                            case 64:
                                {
                                    if (A_03.BucketValueNotify_04.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_04.BucketSetting == true) || (A_02.BucketValueNotify_04.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_04.BucketSetting;
                                }
                                break;
                            case 65:
                                {
                                    if (A_03.BucketValueNotify_05.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_05.BucketSetting == true) || (A_02.BucketValueNotify_05.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_05.BucketSetting;
                                }
                                break;
                            case 66:
                                {
                                    if (A_03.BucketValueNotify_06.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_06.BucketSetting == true) || (A_02.BucketValueNotify_06.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_06.BucketSetting;
                                }
                                break;
                            case 67:
                                {
                                    if (A_03.BucketValueNotify_07.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_07.BucketSetting == true) || (A_02.BucketValueNotify_07.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_07.BucketSetting;
                                }
                                break;
                            case 68:
                                {
                                    if (A_03.BucketValueNotify_08.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_08.BucketSetting == true) || (A_02.BucketValueNotify_08.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_08.BucketSetting;
                                }
                                break;
                            case 69:
                                {
                                    if (A_03.BucketValueNotify_09.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_09.BucketSetting == true) || (A_02.BucketValueNotify_09.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_09.BucketSetting;
                                }
                                break;
                            case 70:
                                {
                                    if (A_03.BucketValueNotify_10.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_10.BucketSetting == true) || (A_02.BucketValueNotify_10.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_10.BucketSetting;
                                }
                                break;
                            case 71:
                                {
                                    if (A_03.BucketValueNotify_11.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_11.BucketSetting == true) || (A_02.BucketValueNotify_11.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_11.BucketSetting;
                                }
                                break;
                            case 72:
                                {
                                    if (A_03.BucketValueNotify_12.BucketSetting == false)
                                    {
                                        if ((A_01.BucketValueNotify_12.BucketSetting == true) || (A_02.BucketValueNotify_12.BucketSetting == true))
                                        {
                                            MessageBox.Show("其它风机已配置了该螺旋");
                                            return;
                                        }
                                    }

                                    item.Value = !A_03.BucketValueNotify_12.BucketSetting;
                                }
                                break;
                            // Any handle outside 1–72 gets false. Because false skips the limit
                            // check, such an item is still added to the list and written, so
                            // clicking an unmapped handle always sends false to the device.
                            default:
                                item.Value = false;
                                break;

                        }

                        // The four-slot limit applies only when turning a slot on. The cast to
                        // bool holds because every path of the switch above assigns a bool before
                        // reaching here.
                        if ((bool)item.Value)
                        {
                            Type type;
                            PropertyInfo[] properties;
                            // Here the unit is chosen by the item's Type string, not by the handle
                            // block used above, so the limit check depends on the group item's
                            // Type agreeing with its handle range (handles 1–12 with "MS-1", and
                            // so on). A Type outside these six strings skips the limit check and
                            // the write goes ahead.
                            switch (p.Type)
                            {
                                case "MS-1":
                                    type = M_01.GetType();
                                    properties= type.GetProperties();
                                    // Counts the public properties of M_01 whose BucketValueNotify
                                    // has BucketSetting true; four or more blocks the click with
                                    // "one fan can be configured with at most 4 screws". Example:
                                    // with three slots on the count is 3 and the fourth is
                                    // written; with four on, a fifth is refused. The cast needs
                                    // every public property of SuctionSettingNotify to hold a
                                    // non-null BucketValueNotify; any other property makes it
                                    // throw, and the catch logs it with nothing written.
                                    if(properties.Where(s => ((BucketValueNotify)s.GetValue(M_01, null)).BucketSetting == true).Count()>=4)
                                    {
                                        MessageBox.Show("一个风机最多配置4个螺旋");
                                        return;
                                    }
                                break;

                                // Same count for M_02. Each branch takes the type from its own
                                // instance and captures that instance in the lambda, so the count
                                // always reads the unit named in Type and never the one mapped by
                                // the handle switch.
                                case "MS-2":
                                    type = M_02.GetType();
                                    properties = type.GetProperties();
                                    if (properties.Where(s => ((BucketValueNotify)s.GetValue(M_02, null)).BucketSetting == true).Count() >= 4)
                                    {
                                        MessageBox.Show("一个风机最多配置4个螺旋");
                                        return;
                                    }
                                    break;

                                // M_03 limit check; the state counted is the last reported one,
                                // the same source the toggle above used.
                                case "MS-3":
                                    type = M_03.GetType();
                                    properties = type.GetProperties();
                                    // As with the other units, the value 4 is written out in this
                                    // branch, so changing the limit means editing all six branches
                                    // alike.
                                    if (properties.Where(s => ((BucketValueNotify)s.GetValue(M_03, null)).BucketSetting == true).Count() >= 4)
                                    {
                                        MessageBox.Show("一个风机最多配置4个螺旋");
                                        return;
                                    }
                                    break;

                                // A_01 gets the same four-slot limit as the M units; family makes
                                // no difference here.
                                case "AS-1":
                                    type = A_01.GetType();
                                    properties = type.GetProperties();
                                    // The same reflection count on A_01; it sees whatever public
                                    // properties its runtime type has, including any beyond the
                                    // twelve slots used in this class.
                                    if (properties.Where(s => ((BucketValueNotify)s.GetValue(A_01, null)).BucketSetting == true).Count() >= 4)
                                    {
                                        MessageBox.Show("一个风机最多配置4个螺旋");
                                        return;
                                    }
                                    break;

                                // A_02 limit check, same rule and same cast requirement.
                                case "AS-2":
                                    type = A_02.GetType();
                                    properties = type.GetProperties();
                                    if (properties.Where(s => ((BucketValueNotify)s.GetValue(A_02, null)).BucketSetting == true).Count() >= 4)
                                    {
                                        MessageBox.Show("一个风机最多配置4个螺旋");
                                        return;
                                    }
                                    break;

                                // A_03 limit check. No default branch exists, so a Type not listed
                                // falls through with no limit applied.
                                case "AS-3":
                                    type = A_03.GetType();
                                    properties = type.GetProperties();
                                    if (properties.Where(s => ((BucketValueNotify)s.GetValue(A_03, null)).BucketSetting == true).Count() >= 4)
                                    {
                                        MessageBox.Show("一个风机最多配置4个螺旋");
                                        return;
                                    }
                                    break;
                            }
                        }
                        
                        // Reached only after the conflict and limit checks have passed, for
                        // turn-on and turn-off writes alike, and for the false written by the
                        // default case.
                        list.Add(item);
                        // Stops the scan at the first matching handle so that exactly one item is
                        // sent per click.
                        break;
                    }
                }

                // Sends the single item in one asynchronous write tagged with the group's
                // TransactionID. Its completion goes to IOPCGroupManualP_AsyncWriteComplete, which
                // does nothing, so the result shows on screen only if the new value comes back
                // through DataChangeEventHandler.
                if (list.Count > 0)
                    this.IOPCGroupManualP.AsyncWrite(list.ToArray(), this.IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception exc)
            {
                // Logs under LogType.机组料仓 and swallows the error; the operator sees no message,
                // and the slot's shown state stays as last reported.
                global::Common.Log.GetIns().WriteErrorLog(exc, global::Common.Log.LogType.机组料仓);
            }
        }

        /// <summary>
        /// Load handler; the order of steps matters. The six notify objects are created before the
        /// group, because the callback given to CreateGroup writes into them, and the grids are
        /// bound before the group exists so that values delivered once it does land in objects
        /// already shown. Each load replaces the objects, the bindings and the group.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A failure at any step below stops the remaining steps, so an early exception leaves
            // the grids unbound and no group created; the catch only logs.
            try
            {
                // New objects every time Loaded runs, which drops any state held from an earlier
                // load; slot values stay at their initial state until the new group's callback
                // reports values.
                M_01 = new SuctionSettingNotify();
                M_02 = new SuctionSettingNotify();
                M_03 = new SuctionSettingNotify();
                A_01 = new SuctionSettingNotify();
                A_02 = new SuctionSettingNotify();
                A_03 = new SuctionSettingNotify();

                // Shared OPC settings: the server handle comes from OPCSystemSetting.IOPCServer
                // and the channel list from OPCSystemSetting.IDeviceService.
                IOPCServer = OPCSystemSetting.IOPCServer;
                // Picks the channel whose LineNo equals the machine ID as a string. With no match
                // FirstOrDefault returns null, the next line throws, and the catch logs it with
                // nothing bound.
                IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();
                // The item group named "HelixSuctionSetting" inside that channel; if absent, Group
                // is null and the foreach below throws into the catch.
                var Group = IDeviceChannel.ListItems.Where(nn => nn.Name == "HelixSuctionSetting").FirstOrDefault();
                // Routes each item first by Type (the unit) and then by Name (the slot). Name is
                // compared as text, so only "1" to "12" match; a name such as "01", or a Type
                // outside the six listed, leaves the item unmapped without error.
                foreach (var item in Group.ListItems)
                {
                    // Type strings "MS-1" to "MS-3" map to M_01 to M_03 and "AS-1" to "AS-3" to
                    // A_01 to A_03, the same strings the click handler's limit check uses.
                    switch (item.Type)
                    {
                        case "MS-1":
                            // Name selects which of M_01's twelve slots receives the item's handle
                            // and title.
                            switch (item.Name)
                            {
                                case "1":
                                    M_01.BucketValueNotify_01.ClientHandle = item.ClientHandle;
                                    // TitleNo joins Type and Name with a hyphen: Type "MS-1" with
                                    // Name "4" gives "MS-1-4". ClientHandle is copied unchanged,
                                    // and the numeric switches elsewhere assume it matches the
                                    // fixed map, here 1 for slot 1.
                                    M_01.BucketValueNotify_01.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "2":
                                    M_01.BucketValueNotify_02.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_02.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "3":
                                    M_01.BucketValueNotify_03.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_03.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "4":
                                    M_01.BucketValueNotify_04.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_04.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "5":
                                    M_01.BucketValueNotify_05.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_05.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "6":
                                    M_01.BucketValueNotify_06.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_06.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "7":
                                    M_01.BucketValueNotify_07.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_07.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "8":
                                    M_01.BucketValueNotify_08.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_08.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "9":
                                    M_01.BucketValueNotify_09.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_09.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "10":
                                    M_01.BucketValueNotify_10.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_10.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "11":
                                    M_01.BucketValueNotify_11.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_11.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "12":
                                    M_01.BucketValueNotify_12.ClientHandle = item.ClientHandle;
                                    M_01.BucketValueNotify_12.TitleNo = item.Type + "-" + item.Name;
                                    break;
                            }
                            break;
                        // MS-2 items fill M_02 the same way; for consistency with the fixed map,
                        // Name "1" here should carry handle 13.
                        case "MS-2":
                            switch (item.Name)
                            {
                                case "1":
                                    M_02.BucketValueNotify_01.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_01.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "2":
                                    M_02.BucketValueNotify_02.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_02.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "3":
                                    M_02.BucketValueNotify_03.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_03.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "4":
                                    M_02.BucketValueNotify_04.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_04.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "5":
                                    M_02.BucketValueNotify_05.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_05.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "6":
                                    M_02.BucketValueNotify_06.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_06.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "7":
                                    M_02.BucketValueNotify_07.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_07.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "8":
                                    M_02.BucketValueNotify_08.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_08.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "9":
                                    M_02.BucketValueNotify_09.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_09.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "10":
                                    M_02.BucketValueNotify_10.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_10.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "11":
                                    M_02.BucketValueNotify_11.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_11.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "12":
                                    M_02.BucketValueNotify_12.ClientHandle = item.ClientHandle;
                                    M_02.BucketValueNotify_12.TitleNo = item.Type + "-" + item.Name;
                                    break;
                            }
                            break;
                        // MS-3 items fill M_03; the title for Name "12" comes out as "MS-3-12".
                        case "MS-3":
                            switch (item.Name)
                            {
                                case "1":
                                    M_03.BucketValueNotify_01.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_01.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "2":
                                    M_03.BucketValueNotify_02.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_02.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "3":
                                    M_03.BucketValueNotify_03.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_03.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "4":
                                    M_03.BucketValueNotify_04.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_04.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "5":
                                    M_03.BucketValueNotify_05.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_05.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "6":
                                    M_03.BucketValueNotify_06.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_06.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "7":
                                    M_03.BucketValueNotify_07.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_07.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "8":
                                    M_03.BucketValueNotify_08.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_08.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "9":
                                    M_03.BucketValueNotify_09.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_09.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "10":
                                    M_03.BucketValueNotify_10.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_10.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "11":
                                    M_03.BucketValueNotify_11.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_11.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "12":
                                    M_03.BucketValueNotify_12.ClientHandle = item.ClientHandle;
                                    M_03.BucketValueNotify_12.TitleNo = item.Type + "-" + item.Name;
                                    break;
                            }
                            break;
                        // AS-1 items fill A_01. Matching here is by strings while the click and
                        // data-change switches match by number, so both must agree: the item with
                        // Type "AS-1" and Name "1" has to carry handle 37.
                        case "AS-1":
                            switch (item.Name)
                            {
                                case "1":
                                    A_01.BucketValueNotify_01.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_01.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "2":
                                    A_01.BucketValueNotify_02.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_02.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "3":
                                    A_01.BucketValueNotify_03.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_03.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "4":
                                    A_01.BucketValueNotify_04.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_04.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "5":
                                    A_01.BucketValueNotify_05.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_05.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "6":
                                    A_01.BucketValueNotify_06.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_06.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "7":
                                    A_01.BucketValueNotify_07.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_07.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "8":
                                    A_01.BucketValueNotify_08.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_08.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "9":
                                    A_01.BucketValueNotify_09.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_09.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "10":
                                    A_01.BucketValueNotify_10.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_10.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "11":
                                    A_01.BucketValueNotify_11.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_11.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "12":
                                    A_01.BucketValueNotify_12.ClientHandle = item.ClientHandle;
                                    A_01.BucketValueNotify_12.TitleNo = item.Type + "-" + item.Name;
                                    break;
                            }
                            break;
                        // AS-2 items fill A_02, whose slots the fixed map places at handles 49 to
                        // 60.
                        case "AS-2":
                            switch (item.Name)
                            {
                                case "1":
                                    A_02.BucketValueNotify_01.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_01.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "2":
                                    A_02.BucketValueNotify_02.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_02.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "3":
                                    A_02.BucketValueNotify_03.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_03.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "4":
                                    A_02.BucketValueNotify_04.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_04.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "5":
                                    A_02.BucketValueNotify_05.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_05.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "6":
                                    A_02.BucketValueNotify_06.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_06.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "7":
                                    A_02.BucketValueNotify_07.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_07.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "8":
                                    A_02.BucketValueNotify_08.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_08.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "9":
                                    A_02.BucketValueNotify_09.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_09.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "10":
                                    A_02.BucketValueNotify_10.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_10.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "11":
                                    A_02.BucketValueNotify_11.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_11.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "12":
                                    A_02.BucketValueNotify_12.ClientHandle = item.ClientHandle;
                                    A_02.BucketValueNotify_12.TitleNo = item.Type + "-" + item.Name;
                                    break;
                            }
                            break;
                        // AS-3 items fill A_03, the last block, handles 61 to 72.
                        case "AS-3":
                            switch (item.Name)
                            {
                                case "1":
                                    A_03.BucketValueNotify_01.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_01.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "2":
                                    A_03.BucketValueNotify_02.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_02.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "3":
                                    A_03.BucketValueNotify_03.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_03.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "4":
                                    A_03.BucketValueNotify_04.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_04.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "5":
                                    A_03.BucketValueNotify_05.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_05.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "6":
                                    A_03.BucketValueNotify_06.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_06.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "7":
                                    A_03.BucketValueNotify_07.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_07.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "8":
                                    A_03.BucketValueNotify_08.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_08.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "9":
                                    A_03.BucketValueNotify_09.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_09.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "10":
                                    A_03.BucketValueNotify_10.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_10.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "11":
                                    A_03.BucketValueNotify_11.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_11.TitleNo = item.Type + "-" + item.Name;
                                    break;
                                case "12":
                                    A_03.BucketValueNotify_12.ClientHandle = item.ClientHandle;
                                    A_03.BucketValueNotify_12.TitleNo = item.Type + "-" + item.Name;
                                    break;
                            }
                            break;
                    }
                }

                // Each named grid from the XAML gets one unit object as DataContext; these are the
                // objects the data-change callback updates and the click handler reads.
                Grid_M_01.DataContext = M_01;
                Grid_M_02.DataContext = M_02;
                Grid_M_03.DataContext = M_03;
                // The A-family grids are bound the same way, one grid per object.
                Grid_A_01.DataContext = A_01;
                Grid_A_02.DataContext = A_02;
                Grid_A_03.DataContext = A_03;

                // The group key is the channel Name plus "_HelixSuctionSetting", the same key
                // Unloaded uses. A group with that key left from an earlier load is removed first
                // so the new group, tied to this load's callback and objects, takes its place.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    // The new group is created in this branch only when RemoveGroup reports true.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                    {
                        // CreateGroup is given the channel, the group name and
                        // DataChangeEventHandler as the callback for value updates; the returned
                        // group is what the click handler writes through.
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", this.DataChangeEventHandler);
                        // Write completions are routed to an empty handler; subscribing right
                        // after creation means no write can be sent before it is attached.
                        IOPCGroupManualP.AsyncWriteComplete += new DeviceServiceEx.NetWork.ReceiveEvent.AsyncWriteCompleteEventHandler(IOPCGroupManualP_AsyncWriteComplete);
                    }
                }
                else
                {
                    // No earlier group with this key: create it directly, with the same callback
                    // and completion handler as the branch above.
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", this.DataChangeEventHandler);
                    IOPCGroupManualP.AsyncWriteComplete += new DeviceServiceEx.NetWork.ReceiveEvent.AsyncWriteCompleteEventHandler(IOPCGroupManualP_AsyncWriteComplete);
                }
            }
            catch (Exception exc)
            {
                // Any failure in Loaded, such as a missing channel or group, is logged under the
                // same LogType as the other handlers and otherwise ignored.
                global::Common.Log.GetIns().WriteErrorLog(exc, global::Common.Log.LogType.机组料仓);
            }
        }

        /// <summary>
        /// Completion of an asynchronous write; the body is empty, so neither the written items nor
        /// requestHandle are examined, and success or failure of a write has no effect on the page.
        /// </summary>
        private void IOPCGroupManualP_AsyncWriteComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {

        }

        /// <summary>
        /// Data-change callback registered in Loaded. For each reported item it copies BooleanValue
        /// into the slot chosen by the same fixed handle map the click handler uses, which keeps
        /// the bound grids and the click's toggle and limit logic on the device's reported state.
        /// </summary>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, DeviceServiceEx.Device.Item[] values)
        {
            // One try covers the whole array: an exception on one item skips the items after it,
            // while values already copied stay applied.
            try
            {
                // A null array is ignored; an empty one simply does nothing.
                if (values != null)
                {
                    // Items are applied in array order; if a handle appears twice, its last value
                    // wins.
                    foreach (var p in values)
                    {
                        // No default branch: handles outside 1–72 are silently ignored.
                        switch (p.ClientHandle)
                        {
                            // Handles 1 to 12 go to M_01 slots in order; for example, handle 7
                            // updates M_01.BucketValueNotify_07.
                            case 1:
                                M_01.BucketValueNotify_01.BucketSetting = p.BooleanValue;
                                break;
                            case 2:
                                M_01.BucketValueNotify_02.BucketSetting = p.BooleanValue;
                                break;
                            case 3:
                                M_01.BucketValueNotify_03.BucketSetting = p.BooleanValue;
                                break;
                            case 4:
                                M_01.BucketValueNotify_04.BucketSetting = p.BooleanValue;
                                break;
                            case 5:
                                M_01.BucketValueNotify_05.BucketSetting = p.BooleanValue;
                                break;
                            case 6:
                                M_01.BucketValueNotify_06.BucketSetting = p.BooleanValue;
                                break;
                            case 7:
                                M_01.BucketValueNotify_07.BucketSetting = p.BooleanValue;
                                break;
                            case 8:
                                M_01.BucketValueNotify_08.BucketSetting = p.BooleanValue;
                                break;
                            case 9:
                                M_01.BucketValueNotify_09.BucketSetting = p.BooleanValue;
                                break;
                            case 10:
                                M_01.BucketValueNotify_10.BucketSetting = p.BooleanValue;
                                break;
                            case 11:
                                M_01.BucketValueNotify_11.BucketSetting = p.BooleanValue;
                                break;
                            case 12:
                                M_01.BucketValueNotify_12.BucketSetting = p.BooleanValue;
                                break;
                            // Handle 13 starts M_02 at slot 01; slot = handle − 12 up to 24.
                            case 13:
                                M_02.BucketValueNotify_01.BucketSetting = p.BooleanValue;
                                break;
                            case 14:
                                M_02.BucketValueNotify_02.BucketSetting = p.BooleanValue;
                                break;
                            case 15:
                                M_02.BucketValueNotify_03.BucketSetting = p.BooleanValue;
                                break;
                            case 16:
                                M_02.BucketValueNotify_04.BucketSetting = p.BooleanValue;
                                break;
                            case 17:
                                M_02.BucketValueNotify_05.BucketSetting = p.BooleanValue;
                                break;
                            case 18:
                                M_02.BucketValueNotify_06.BucketSetting = p.BooleanValue;
                                break;
                            case 19:
                                M_02.BucketValueNotify_07.BucketSetting = p.BooleanValue;
                                break;
                            case 20:
                                M_02.BucketValueNotify_08.BucketSetting = p.BooleanValue;
                                break;
                            case 21:
                                M_02.BucketValueNotify_09.BucketSetting = p.BooleanValue;
                                break;
                            case 22:
                                M_02.BucketValueNotify_10.BucketSetting = p.BooleanValue;
                                break;
                            case 23:
                                M_02.BucketValueNotify_11.BucketSetting = p.BooleanValue;
                                break;
                            case 24:
                                M_02.BucketValueNotify_12.BucketSetting = p.BooleanValue;
                                break;
                            // Handle 25 starts M_03; slot = handle − 24 up to 36.
                            case 25:
                                M_03.BucketValueNotify_01.BucketSetting = p.BooleanValue;
                                break;
                            case 26:
                                M_03.BucketValueNotify_02.BucketSetting = p.BooleanValue;
                                break;
                            case 27:
                                M_03.BucketValueNotify_03.BucketSetting = p.BooleanValue;
                                break;
                            case 28:
                                M_03.BucketValueNotify_04.BucketSetting = p.BooleanValue;
                                break;
                            case 29:
                                M_03.BucketValueNotify_05.BucketSetting = p.BooleanValue;
                                break;
                            case 30:
                                M_03.BucketValueNotify_06.BucketSetting = p.BooleanValue;
                                break;
                            case 31:
                                M_03.BucketValueNotify_07.BucketSetting = p.BooleanValue;
                                break;
                            case 32:
                                M_03.BucketValueNotify_08.BucketSetting = p.BooleanValue;
                                break;
                            case 33:
                                M_03.BucketValueNotify_09.BucketSetting = p.BooleanValue;
                                break;
                            case 34:
                                M_03.BucketValueNotify_10.BucketSetting = p.BooleanValue;
                                break;
                            case 35:
                                M_03.BucketValueNotify_11.BucketSetting = p.BooleanValue;
                                break;
                            case 36:
                                M_03.BucketValueNotify_12.BucketSetting = p.BooleanValue;
                                break;
                            // Handle 37 starts A_01; slot = handle − 36 up to 48.
                            case 37:
                                A_01.BucketValueNotify_01.BucketSetting = p.BooleanValue;
                                break;
                            case 38:
                                A_01.BucketValueNotify_02.BucketSetting = p.BooleanValue;
                                break;
                            case 39:
                                A_01.BucketValueNotify_03.BucketSetting = p.BooleanValue;
                                break;
                            case 40:
                                A_01.BucketValueNotify_04.BucketSetting = p.BooleanValue;
                                break;
                            case 41:
                                A_01.BucketValueNotify_05.BucketSetting = p.BooleanValue;
                                break;
                            case 42:
                                A_01.BucketValueNotify_06.BucketSetting = p.BooleanValue;
                                break;
                            case 43:
                                A_01.BucketValueNotify_07.BucketSetting = p.BooleanValue;
                                break;
                            case 44:
                                A_01.BucketValueNotify_08.BucketSetting = p.BooleanValue;
                                break;
                            case 45:
                                A_01.BucketValueNotify_09.BucketSetting = p.BooleanValue;
                                break;
                            case 46:
                                A_01.BucketValueNotify_10.BucketSetting = p.BooleanValue;
                                break;
                            case 47:
                                A_01.BucketValueNotify_11.BucketSetting = p.BooleanValue;
                                break;
                            case 48:
                                A_01.BucketValueNotify_12.BucketSetting = p.BooleanValue;
                                break;
                            // Handle 49 starts A_02; slot = handle − 48 up to 60.
                            case 49:
                                A_02.BucketValueNotify_01.BucketSetting = p.BooleanValue;
                                break;
                            case 50:
                                A_02.BucketValueNotify_02.BucketSetting = p.BooleanValue;
                                break;
                            case 51:
                                A_02.BucketValueNotify_03.BucketSetting = p.BooleanValue;
                                break;
                            case 52:
                                A_02.BucketValueNotify_04.BucketSetting = p.BooleanValue;
                                break;
                            case 53:
                                A_02.BucketValueNotify_05.BucketSetting = p.BooleanValue;
                                break;
                            case 54:
                                A_02.BucketValueNotify_06.BucketSetting = p.BooleanValue;
                                break;
                            case 55:
                                A_02.BucketValueNotify_07.BucketSetting = p.BooleanValue;
                                break;
                            case 56:
                                A_02.BucketValueNotify_08.BucketSetting = p.BooleanValue;
                                break;
                            case 57:
                                A_02.BucketValueNotify_09.BucketSetting = p.BooleanValue;
                                break;
                            case 58:
                                A_02.BucketValueNotify_10.BucketSetting = p.BooleanValue;
                                break;
                            case 59:
                                A_02.BucketValueNotify_11.BucketSetting = p.BooleanValue;
                                break;
                            case 60:
                                A_02.BucketValueNotify_12.BucketSetting = p.BooleanValue;
                                break;
                            // Handle 61 starts A_03; slot = handle − 60, ending with handle 72 at
                            // slot 12.
                            case 61:
                                A_03.BucketValueNotify_01.BucketSetting = p.BooleanValue;
                                break;
                            case 62:
                                A_03.BucketValueNotify_02.BucketSetting = p.BooleanValue;
                                break;
                            case 63:
                                A_03.BucketValueNotify_03.BucketSetting = p.BooleanValue;
                                break;
                            case 64:
                                A_03.BucketValueNotify_04.BucketSetting = p.BooleanValue;
                                break;
                            case 65:
                                A_03.BucketValueNotify_05.BucketSetting = p.BooleanValue;
                                break;
                            case 66:
                                A_03.BucketValueNotify_06.BucketSetting = p.BooleanValue;
                                break;
                            case 67:
                                A_03.BucketValueNotify_07.BucketSetting = p.BooleanValue;
                                break;
                            case 68:
                                A_03.BucketValueNotify_08.BucketSetting = p.BooleanValue;
                                break;
                            case 69:
                                A_03.BucketValueNotify_09.BucketSetting = p.BooleanValue;
                                break;
                            case 70:
                                A_03.BucketValueNotify_10.BucketSetting = p.BooleanValue;
                                break;
                            case 71:
                                A_03.BucketValueNotify_11.BucketSetting = p.BooleanValue;
                                break;
                            case 72:
                                A_03.BucketValueNotify_12.BucketSetting = p.BooleanValue;
                                break;


                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors while applying values are logged under LogType.机组料仓 and not rethrown to
                // the caller.
                global::Common.Log.GetIns().WriteErrorLog(exc, global::Common.Log.LogType.机组料仓);
            }
        }

        /// <summary>
        /// Unload handler: removes the group created in Loaded, found by the same "&lt;channel
        /// Name&gt;_HelixSuctionSetting" key. The notify objects and bindings stay as they are
        /// until the next Loaded replaces them.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // If Loaded never set IOPCServer or IDeviceChannel, the key lookup below throws and
            // this catch only logs it.
            try
            {
                // Checks that the group exists before removing it, so unloading after a load that
                // created no group goes no further.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    // The boolean result of RemoveGroup is not checked here; whether removal
                    // succeeded or not, unloading finishes the same way.
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting");
                }


            }
            catch (Exception exc)
            {
                // Logs any unload failure and returns normally.
                global::Common.Log.GetIns().WriteErrorLog(exc, global::Common.Log.LogType.机组料仓);
            }
        }
    }
}
