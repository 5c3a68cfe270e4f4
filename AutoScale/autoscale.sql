-- Schema and start rows of the AutoScale database (MariaDB), used by the B_* classes.
-- Load into an empty database: mysql autoscale < AutoScale/autoscale.sql
SET NAMES utf8mb4;

-- 工单：OrderState 1 下发，2 执行中，3 完成，4 未完成即停止，5 异常结束
CREATE TABLE IF NOT EXISTS WorkOrder (
    WorkOrderNo VARCHAR(50) NOT NULL PRIMARY KEY,
    BU_Code VARCHAR(50) NOT NULL DEFAULT '',
    LineNo VARCHAR(20) NOT NULL,
    FormulaNo VARCHAR(50) NOT NULL,
    FormulaName VARCHAR(100) NOT NULL DEFAULT '',
    Batch INT NOT NULL,
    StartBatch INT NOT NULL DEFAULT 1,
    FinishBatchNum INT NOT NULL DEFAULT 0,
    OrderState INT NOT NULL DEFAULT 1,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdateTime DATETIME NULL
);

-- 工单配方明细：FormulaType 为秤（0 胶料，1 主秤，2 副秤，3 液料秤）
CREATE TABLE IF NOT EXISTS WorkOrderFormula (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    FormulaType VARCHAR(2) NOT NULL,
    Section INT NOT NULL DEFAULT 1,
    `Interval` INT NOT NULL DEFAULT 0,
    Sequence INT NOT NULL,
    MaterialNo VARCHAR(50) NOT NULL,
    MaterialName VARCHAR(100) NOT NULL DEFAULT '',
    MaterialType VARCHAR(20) NOT NULL DEFAULT '',
    SetValue DECIMAL(12,3) NOT NULL,
    AreaNo INT NOT NULL DEFAULT 0,
    BarrelNo INT NOT NULL DEFAULT 0,
    ConduitNo VARCHAR(20) NOT NULL DEFAULT '',
    ConduitNoSort INT NOT NULL DEFAULT 0,
    BucketNo VARCHAR(20) NOT NULL DEFAULT '',
    BucketGroupNo VARCHAR(20) NOT NULL DEFAULT '',
    Speed DECIMAL(12,3) NOT NULL DEFAULT 0,
    `Drop` DECIMAL(12,3) NOT NULL DEFAULT 0,
    StopValue DECIMAL(12,3) NOT NULL DEFAULT 0,
    OverproofUp DECIMAL(12,3) NOT NULL DEFAULT 0,
    OverproofDown DECIMAL(12,3) NOT NULL DEFAULT 0,
    Inch DECIMAL(12,3) NOT NULL DEFAULT 0,
    KEY (WorkOrderNo)
);

-- 工单密炼工艺步骤
CREATE TABLE IF NOT EXISTS WorkOrderProcess (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    SN INT NOT NULL,
    StepNo INT NOT NULL,
    ConfigCode VARCHAR(20) NOT NULL DEFAULT '',
    Type INT NOT NULL,
    MixingTime DECIMAL(10,2) NOT NULL DEFAULT 0,
    Temperature DECIMAL(10,2) NOT NULL DEFAULT 0,
    Speed DECIMAL(10,2) NOT NULL DEFAULT 0,
    Pressure DECIMAL(10,2) NOT NULL DEFAULT 0,
    `Condition` INT NOT NULL DEFAULT 0,
    TippingBucketTime INT NOT NULL DEFAULT 0,
    DownTime DECIMAL(10,2) NOT NULL DEFAULT 0,
    UpTime DECIMAL(10,2) NOT NULL DEFAULT 0,
    P DECIMAL(10,3) NOT NULL DEFAULT 0,
    I DECIMAL(10,3) NOT NULL DEFAULT 0,
    D DECIMAL(10,3) NOT NULL DEFAULT 0,
    MinRotatingSpeed DECIMAL(10,2) NOT NULL DEFAULT 0,
    MaxRotatingSpeed DECIMAL(10,2) NOT NULL DEFAULT 0,
    HighLowSpeed INT NOT NULL DEFAULT 0,
    IsLowMixer TINYINT(1) NOT NULL DEFAULT 0,
    WordCode VARCHAR(200) NOT NULL DEFAULT '',
    DischargeScale VARCHAR(20) NOT NULL DEFAULT '',
    KEY (WorkOrderNo)
);

CREATE TABLE IF NOT EXISTS WorkOrderCompletion (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    Batch INT NOT NULL,
    BatchWeight DECIMAL(12,3) NOT NULL DEFAULT 0,
    CompleteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- 称量记录；WeighingRealTime 为计量中的实时记录，RubberBarcodeRecord 为胶料条码称量记录
CREATE TABLE IF NOT EXISTS WeighingRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    ScaleNo VARCHAR(5) NOT NULL,
    Batch INT NOT NULL,
    StepNo INT NOT NULL DEFAULT 0,
    AreaNo INT NOT NULL DEFAULT 0,
    BucketNo INT NOT NULL DEFAULT 0,
    BucketGroupNo VARCHAR(20) NULL,
    ChannelNo INT NOT NULL DEFAULT 0,
    MaterialNo VARCHAR(50) NOT NULL,
    WeighingValue DECIMAL(12,3) NOT NULL,
    Barcode VARCHAR(100) NULL,
    StartTime VARCHAR(30) NULL,
    HighSpeedTime INT NOT NULL DEFAULT 0,
    LowSpeedTime INT NOT NULL DEFAULT 0,
    OperatorID VARCHAR(50) NULL,
    RecordTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (WorkOrderNo, Batch)
);
CREATE TABLE IF NOT EXISTS WeighingRealTime LIKE WeighingRecord;
CREATE TABLE IF NOT EXISTS RubberBarcodeRecord LIKE WeighingRecord;

CREATE TABLE IF NOT EXISTS WeighingRecheckRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NULL,
    Batch INT NOT NULL DEFAULT 0,
    ScaleNo VARCHAR(5) NULL,
    StepNo INT NOT NULL DEFAULT 0,
    WeighingValue DECIMAL(12,3) NOT NULL,
    RecordTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS AutoCalibrateRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    ScaleNo INT NOT NULL,
    CalibrateType INT NOT NULL,
    CalibrateTypeTxt VARCHAR(50) NULL,
    SetValue DECIMAL(12,3) NOT NULL,
    CalibrateRealValue DECIMAL(12,3) NOT NULL,
    Tolerance DECIMAL(12,3) NOT NULL,
    IsError TINYINT(1) NOT NULL,
    CalibrateStartTime DATETIME NOT NULL,
    CalibrateEndTime DATETIME NULL
);

CREATE TABLE IF NOT EXISTS ProcessDataCollection (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    Batch INT NOT NULL,
    LineID INT NOT NULL,
    MachineType INT NOT NULL,
    ProcessType INT NOT NULL,
    AttributeID VARCHAR(50) NOT NULL,
    AttributeName VARCHAR(100) NULL,
    AttributeValue VARCHAR(100) NULL,
    CollectTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (WorkOrderNo, Batch)
);

CREATE TABLE IF NOT EXISTS ProcessTypeRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    Batch INT NOT NULL,
    ProcessType INT NOT NULL,
    ProcessSN INT NOT NULL,
    AttributeGroup VARCHAR(50) NULL,
    AttributeID VARCHAR(50) NOT NULL,
    AttributeName VARCHAR(100) NULL,
    AttributeValue VARCHAR(100) NULL,
    RecordTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (WorkOrderNo, Batch)
);

-- 料桶：ChannelType 为秤（1 主秤，2 副秤，3 液料秤），ChannelNo 为进料管道，Qty 为库存
CREATE TABLE IF NOT EXISTS Tanks (
    BucketNo VARCHAR(20) NOT NULL PRIMARY KEY,
    MachineID INT NOT NULL,
    ChannelType INT NOT NULL,
    ChannelNo INT NOT NULL,
    PlcBucketNo INT NOT NULL,
    AreaNo INT NOT NULL DEFAULT 0,
    MaterialNo VARCHAR(50) NOT NULL,
    Qty DECIMAL(12,3) NOT NULL DEFAULT 0,
    IsEnabled TINYINT(1) NOT NULL DEFAULT 1
);

-- 原料条码：BucketNo 为已投入的料桶，Qty 为余量，ScanCount 为胶料秤扫描次数
CREATE TABLE IF NOT EXISTS MaterialBarcode (
    Barcode VARCHAR(100) NOT NULL PRIMARY KEY,
    MaterialNo VARCHAR(50) NOT NULL,
    Qty DECIMAL(12,3) NOT NULL DEFAULT 0,
    ExpireTime DATETIME NULL,
    BucketNo VARCHAR(20) NULL,
    InTime DATETIME NULL,
    op1 VARCHAR(50) NULL,
    ScanCount INT NOT NULL DEFAULT 0,
    LastScanTime DATETIME NULL
);

CREATE TABLE IF NOT EXISTS AlarmRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    AlarmGroup VARCHAR(10) NULL,
    AlarmCode VARCHAR(20) NULL,
    AlarmMsg VARCHAR(20) NULL,
    AlarmNote VARCHAR(200) NULL,
    WorkOrderNo VARCHAR(50) NULL,
    Batch INT NOT NULL DEFAULT 0,
    AlarmTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- 菜单权限等级
CREATE TABLE IF NOT EXISTS MenuLevels (
    id INT AUTO_INCREMENT PRIMARY KEY,
    MenuName VARCHAR(50) NOT NULL,
    MenuHeader VARCHAR(100) NOT NULL,
    LevelID INT NOT NULL
);

-- 词库：各代码每种语言的文字；各组（窗体、表）控件对应的代码
CREATE TABLE IF NOT EXISTS WordCode (
    Code VARCHAR(20) NOT NULL,
    LanguageCode VARCHAR(10) NOT NULL,
    LanguageText VARCHAR(200) NOT NULL,
    PRIMARY KEY (Code, LanguageCode)
);

CREATE TABLE IF NOT EXISTS WordCodeGroup (
    GroupName VARCHAR(50) NOT NULL,
    ControlName VARCHAR(100) NOT NULL,
    Code VARCHAR(20) NOT NULL,
    PRIMARY KEY (GroupName, ControlName)
);

INSERT IGNORE INTO Tanks (BucketNo, MachineID, ChannelType, ChannelNo, PlcBucketNo, AreaNo, MaterialNo, Qty) VALUES
    ('T101', 2, 1, 1, 1, 0, 'M101', 500), ('T102', 2, 1, 2, 2, 0, 'M102', 500),
    ('T103', 2, 1, 3, 3, 0, 'M103', 500), ('T104', 2, 1, 4, 4, 0, 'M104', 500),
    ('T201', 2, 2, 1, 5, 0, 'M201', 200), ('T202', 2, 2, 2, 6, 0, 'M202', 200),
    ('T301', 2, 3, 1, 1, 0, 'L301', 300), ('T302', 2, 3, 2, 2, 0, 'L302', 300);

INSERT IGNORE INTO MenuLevels (id, MenuName, MenuHeader, LevelID) VALUES
    (1, 'ManualInterface', '手动操作', 1), (2, 'SystemConfig', '设备参数设置', 2),
    (3, 'AutoCalibrate', '自动校秤', 2), (4, 'Calibration', '校秤', 2),
    (5, 'FactoryConfig', '出厂设置', 3), (6, 'FactoryScrewConfig', '螺杆参数设置', 3);

INSERT IGNORE INTO WordCode (Code, LanguageCode, LanguageText) VALUES
    ('W0256', 'zh-CN', '校准'), ('W0256', 'en-US', 'Check'),
    ('W1028', 'zh-CN', '排料准备'), ('W1028', 'en-US', 'Discharge ready'),
    ('W1129', 'zh-CN', '校秤'), ('W1129', 'en-US', 'Calibrate'),
    ('W1161', 'zh-CN', '请选择磅秤'), ('W1161', 'en-US', 'Please select a scale'),
    ('W1162', 'zh-CN', '校秤前请将磅秤排空，确认是否排空？'), ('W1162', 'en-US', 'Empty the scale before calibrating. Is it empty?'),
    ('W1163', 'zh-CN', '主磅有残料，是否继续？'), ('W1163', 'en-US', 'The main scale is not empty. Continue?'),
    ('W1164', 'zh-CN', '磅秤有残料，是否继续？'), ('W1164', 'en-US', 'The scale is not empty. Continue?'),
    ('W2001', 'zh-CN', '主磅'), ('W2001', 'en-US', 'Main Scale'),
    ('W2002', 'zh-CN', '副磅'), ('W2002', 'en-US', 'Assistant Scale'),
    ('W2003', 'zh-CN', '液磅'), ('W2003', 'en-US', 'Liquid Scale'),
    ('W2004', 'zh-CN', '胶料秤'), ('W2004', 'en-US', 'Rubber Scale'),
    ('W2005', 'zh-CN', '密炼机'), ('W2005', 'en-US', 'Mixer'),
    ('W2006', 'zh-CN', '混合机'), ('W2006', 'en-US', 'High/Low Mixer'),
    ('W2007', 'zh-CN', '其他'), ('W2007', 'en-US', 'Other'),
    ('W2008', 'zh-CN', '存档(&S)'), ('W2008', 'en-US', '&Save'),
    ('W2009', 'zh-CN', '复归设定值'), ('W2009', 'en-US', 'Restore saved values'),
    ('W2010', 'zh-CN', '复归默认值'), ('W2010', 'en-US', 'Restore defaults'),
    ('W2011', 'zh-CN', '设备参数设置'), ('W2011', 'en-US', 'Device parameters'),
    ('W3001', 'zh-CN', '加料'), ('W3001', 'en-US', 'Feeding'),
    ('W3002', 'zh-CN', '混炼'), ('W3002', 'en-US', 'Mixing'),
    ('W3003', 'zh-CN', '排料'), ('W3003', 'en-US', 'Discharge');

INSERT IGNORE INTO WordCodeGroup (GroupName, ControlName, Code) VALUES
    ('frm_SystemConfig', 'frm_SystemConfig', 'W2011'), ('frm_SystemConfig', 'tabPage1', 'W2001'),
    ('frm_SystemConfig', 'tabPage2', 'W2002'), ('frm_SystemConfig', 'tabPage3', 'W2003'),
    ('frm_SystemConfig', 'tabPage4', 'W2004'), ('frm_SystemConfig', 'tabPage5', 'W2005'),
    ('frm_SystemConfig', 'tabHLMixer', 'W2006'), ('frm_SystemConfig', 'tabOther', 'W2007'),
    ('frm_SystemConfig', 'tsmiSave', 'W2008'), ('frm_SystemConfig', 'tsmiResetM', 'W2009'),
    ('frm_SystemConfig', 'tsmiDefaults', 'W2010'),
    ('frm_SystemConfig2', 'W0256', 'W0256'), ('frm_SystemConfig2', 'W1129', 'W1129'),
    ('frm_SystemConfig2', 'W1161', 'W1161'), ('frm_SystemConfig2', 'W1162', 'W1162'),
    ('frm_SystemConfig2', 'W1163', 'W1163'), ('frm_SystemConfig2', 'W1164', 'W1164'),
    ('ProcessConfigTable', 'W1028', 'W1028'), ('ProcessConfigTable', 'W3001', 'W3001'),
    ('ProcessConfigTable', 'W3002', 'W3002'), ('ProcessConfigTable', 'W3003', 'W3003');
