// Stands in for the device link library NetModule (TCP link to an RS232-to-network module):
// a TCP client that connects to the module and hands every received block to its caller.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace NetModule.Operation
{
    /// <summary>
    /// 远端网络模块地址
    /// </summary>
    public class NetServer
    {
        public string RemoteIP { get; set; }

        public int RemotePort { get; set; }
    }

    /// <summary>
    /// 网络接收数据回调结构：接收缓冲区
    /// </summary>
    public class NetCallback
    {
        private readonly byte[] buffer = new byte[1024];

        public byte[] Buffer
        {
            get { return buffer; }
        }
    }

    /// <summary>
    /// TCP 通讯模块
    /// </summary>
    public class NetTCPClient
    {
        public delegate void NetConnectHandler(object obj);

        public delegate void NetRespondHandler(object sender, NetCallback netCallback, byte[] data);

        /// <summary>
        /// 连接结果（bool）
        /// </summary>
        public event NetConnectHandler NetConnect;

        /// <summary>
        /// 收到数据
        /// </summary>
        public event NetRespondHandler NetComplete;

        private readonly NetServer netServer;
        private TcpClient tcpClient;

        public NetTCPClient(NetServer netServer)
        {
            this.netServer = netServer;
        }

        /// <summary>
        /// 后台连接远端模块，完成后以 NetConnect 通知连接结果
        /// </summary>
        public void GetRealTimeSignal()
        {
            Task.Run(() =>
            {
                try
                {
                    tcpClient = new TcpClient();
                    tcpClient.Connect(netServer.RemoteIP, netServer.RemotePort);
                }
                catch (SocketException)
                {
                }
                NetConnect?.Invoke(tcpClient.Connected);
            });
        }

        /// <summary>
        /// 读取数据直到连接关闭，每次收到的数据以 NetComplete 送出
        /// </summary>
        public void TcpRead(NetCallback netCallback)
        {
            NetworkStream stream = tcpClient.GetStream();
            int count;
            while ((count = stream.Read(netCallback.Buffer, 0, netCallback.Buffer.Length)) > 0)
            {
                byte[] data = new byte[count];
                Array.Copy(netCallback.Buffer, data, count);
                NetComplete?.Invoke(this, netCallback, data);
            }
            tcpClient.Close();
            NetConnect?.Invoke(false);
        }
    }
}
