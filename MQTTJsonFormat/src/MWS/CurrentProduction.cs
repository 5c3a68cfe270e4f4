/*
 * Carries the work order, the formula number and name, and the planned and current batch counts
 * for the production in progress.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 当前生产
    /// </summary>
    public class CurrentProduction
    {
        public string WorkOrderNo { get; set; }
        public string FormulaNo { get; set; }
        public int Batch { get; set; }
        public int CurrentBatch { get; set; }

        public string FormulaName { get; set; }
    }
}
