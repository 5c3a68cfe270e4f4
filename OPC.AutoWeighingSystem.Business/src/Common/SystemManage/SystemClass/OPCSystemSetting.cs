/*
 * Opens one OPC connection for the whole application the first time the class is used. It takes
 * the server entry named "Scale01" from LoadDeviceXml.listDeviceServicesEx, which forces that list
 * to load first, and connects through the non-generic Server implementation. A failed connect and
 * a later server shutdown are each reported to the user by a message box, and DisConnectServer
 * closes the link.
 */
using DeviceOpcNetEx;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using System;
using System.Linq;

namespace OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass
{
    /// <summary>
    /// OPC
    /// </summary>
    public class OPCSystemSetting
    {
        /// <summary>
        /// IOPCServer
        /// </summary>
        public static DeviceServiceEx.IOPCServer IOPCServer;
        /// <summary>
        ///OPC server info
        /// </summary>
        public static Server<Channel<Group<Item>>> IDeviceService;
        /// <summary>
        /// 初始化
        /// </summary>
        static OPCSystemSetting()
        {
            try
            {
                // FirstOrDefault yields null when no configured server has that Name, and that
                // null is passed on to ConnectRemoteServer.
                IDeviceService = LoadDeviceXml.listDeviceServicesEx.Where(n => n.Name == "Scale01").FirstOrDefault();
                IOPCServer = new Server();
                // The handler is attached before connecting, so a shutdown raised at any point
                // after the connect reaches it.
                IOPCServer.ServerShutDown += new DeviceServiceEx.NetWork.ReceiveEvent.ServerShutDownArgs(IOPCServer_ServerShutDown);
                var result = IOPCServer.ConnectRemoteServer(IDeviceService);
                if (!result)
                {
                    System.Windows.MessageBox.Show("OPC Server is shutting down,Please restart your program 22");
                }
            }
            catch(Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// IOPCServer_ServerShutDown
        /// </summary>
        /// <param name="reason"></param>
        static void IOPCServer_ServerShutDown(string reason)
        {
            try
            {
                System.Windows.MessageBox.Show("OPC Server is shutting down,Please restart your program 11");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// DisConnectServer
        /// </summary>
        public static void DisConnectServer()
        {
            try
            {
                // IOPCServer stays null if the static constructor failed before creating it, and
                // the check then skips the disconnect call.
                if (IOPCServer != null)
                {
                    IOPCServer.DisConnectRemoteServer();

                }
            }
            catch(Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
