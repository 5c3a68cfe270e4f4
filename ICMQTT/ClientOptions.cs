namespace ICMQTT
{
    /// <summary>
    /// Broker address, login and client id of one ICClient.
    /// </summary>
    public class ClientOptions
    {
        /// <summary>
        /// Client id sent in CONNECT; the broker drops an older session with the same id.
        /// </summary>
        public string clientId { get; set; }

        public string IP { get; set; }

        public int port { get; set; }

        public string uid { get; set; }

        public string pwd { get; set; }
    }
}
