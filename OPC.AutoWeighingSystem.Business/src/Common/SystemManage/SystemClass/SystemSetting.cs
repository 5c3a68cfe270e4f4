/*
 * Holds machine and station configuration as plain auto-properties with no logic or validation, so
 * every value, including the arrays and the dictionary, stays null or zero until a caller assigns
 * it.
 */
using System.Collections.Generic;

namespace OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass
{
    public class SystemSetting
    {
        public int MachineID { get; set; }

        public bool MESExist { get; set; }

        public string BU_Code { get; set; }

        public bool ScanRubberBarcode { get; set; }

        public string ScanBarcodeCOM { get; set; }

        public string ScanGeneralBarcode { get; set; }

        public bool RubberScaleExist { get; set; }

        /// <summary>
        /// Maps a string key to a set of per-entry check flags; it starts null, so readers must
        /// check it before a lookup.
        /// </summary>
        public Dictionary<string, RubberCheckModel> rubberCheckModel { get; set; }

        public string OperatorID { get; set; }

        /// <summary>
        /// A character array, not the four-member SystemEnum.ScaleType enum that has the same name.
        /// </summary>
        public char[] ScaleType { get; set; }

        public char[] BlankingWay { get; set; }

        public int RubberSNum { get; set; }

        public string MachineType { get; set; }

        public bool UseAutomaticControl { get; set; }

        public bool liquidMSection { get; set; }

        public int[] ChartXYMaximum { get; set; }

        public bool isAutoCheckScale { get; set; }

        /// <summary>
        /// Decimal keeps calibration weights exact, with no binary rounding.
        /// </summary>
        public decimal PowderScaleCalibrationWeight { get; set; }
        public decimal LiquidScaleCalibrationWeight { get; set; }

        public decimal AutoCheckScaleTolerance { get; set; }

        public bool FanSupplySystem { get; set; }

        public string RS232ToNetIP { get; set; }

        public bool BucketLock { get; set; }

        public bool FoolProofing { get; set; }

        public int BucketLowGaugeValue { get; set; }
        public bool UseHighMixerControl { get; set; }

        public bool UseLowMixerControl { get; set; }
        public int LowMixerBatch { get; set; }

        public bool isHighMixerSpeed { get; set; }

        /// <summary>
        /// The flag set stored as the values of rubberCheckModel; each of its four flags defaults
        /// to false.
        /// </summary>
        public class RubberCheckModel
        {
            public bool ExpirationDate { get; set; }

            public bool Rescan { get; set; }

            public bool BuckleWeight { get; set; }

            public bool IsCheck { get; set; }
        }
    }
}
