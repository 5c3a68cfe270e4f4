namespace MQTTJsonFormat.SWS
{
    public class SSWorkOrder
    {
        public string WorkOrderNo  { get; set; }
        public string LineNo  { get; set; }
        public string DLineNo  { get; set; }
        public int Batch  { get; set; }
        public int Sort  { get; set; }
        public int State  { get; set; }
        /// <summary>
        /// The class does not implement IDisposable, so using blocks never call this. It clears
        /// every field so the instance can be refilled.
        /// </summary>
        public void Dispose()
        {
           WorkOrderNo ="";
            Batch =0;
            LineNo= "";
            DLineNo= "";
            Sort = 0;
            State= 0;
        }
    }
}
