/*
 * Groups a work order and batch number with two process parameter records, one for the set process
 * and one for the actual process.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 设定实绩工艺
    /// </summary>
    public class ProcessRealTime
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public ProcessParameter SetProcess { get; set; }
        public ProcessParameter ActualProcess { get; set; }
    }
}
