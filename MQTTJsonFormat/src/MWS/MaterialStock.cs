/*
 * Pairs a bucket number with its stock amount, both held as text.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 物料库存
    /// </summary>
    public class MaterialStock
    {
        public string BucketNo { get; set; }
        public string Stock { get; set; }
    }
}
