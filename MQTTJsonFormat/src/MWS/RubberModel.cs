/*
 * Groups a list of rubber materials with the current section and the current mixing batch numbers.
 */
using System.Collections.Generic;

namespace MQTTJsonFormat.MWS
{
    public class RubberModel
    {
        /// <summary>
        /// The list is null until it is assigned, so check it before iterating.
        /// </summary>
        public List<RubberMaterial> rubberMaterials { get; set; }
        /// <summary>
        /// 当前段次
        /// </summary>
        public int CurrentSection { get; set; }
        /// <summary>
        /// 当前密炼批次
        /// </summary>
        public int CurrentBatch { get; set; }
    }
}
