/*
 * Holds a flat set of independent boolean state flags and one string so that a bound view can show
 * them. Each setter stores the value and then raises PropertyChanged with the property's own name,
 * so any subscribed handler runs synchronously on the thread that made the assignment. Nothing
 * links the flags: the class does no reads, validation or derived values of its own, so whoever
 * assigns the properties decides what they mean and when they change. All flags start false and
 * HighLowSpeed starts as an empty string.
 */
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// 状态读取
    /// </summary>
    public class MixerStateNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Subscribers are called synchronously, once per assignment to any property below; the
        /// field stays null until something subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter goes through this helper, so it is the one place that decides how and
        /// whether the event is raised.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the delegate is null and invoking it would throw
            // NullReferenceException, so the raise is skipped.
            if (PropertyChanged != null)
            {
                // The string must equal the public property name exactly, since bindings match on
                // it; a misspelt name raises an event that no binding reacts to.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 加料门开到位
        /// </summary>
        private bool _FeedingDoorOpenEnough = false;
        /// <summary>
        /// The getter returns the stored field directly; no state is computed or read from
        /// elsewhere.
        /// </summary>
        public bool FeedingDoorOpenEnough
        {
            get { return _FeedingDoorOpenEnough; }
            set
            {
                // The field is written before the raise, so a handler that reads the property back
                // inside its callback already sees the new value.
                _FeedingDoorOpenEnough = value;
                // No equality check comes first: assigning false to a flag that is already false
                // still fires PropertyChanged, so handlers run on every write, repeated or not.
                OnPropertyChanged("FeedingDoorOpenEnough");
            }
        }

        /// <summary>
        /// 加料门关到位
        /// </summary>
        private bool _FeedingDoorCloseEnough = false;
        /// <summary>
        /// Nothing keeps this flag and FeedingDoorOpenEnough exclusive; each setter touches only
        /// its own field, so both may read true, or both false, at once.
        /// </summary>
        public bool FeedingDoorCloseEnough
        {
            get { return _FeedingDoorCloseEnough; }
            set
            {
                _FeedingDoorCloseEnough = value;
                OnPropertyChanged("FeedingDoorCloseEnough");
            }
        }

        /// <summary>
        /// 上顶栓上到位
        /// </summary>
        private bool _TopRamUpEnough = false;
        public bool TopRamUpEnough
        {
            get { return _TopRamUpEnough; }
            set
            {
                _TopRamUpEnough = value;
                OnPropertyChanged("TopRamUpEnough");
            }
        }

        /// <summary>
        /// 上顶栓中停到位
        /// </summary>
        private bool _TopRamMiddleEnough = false;
        /// <summary>
        /// TopRamUpEnough and TopRamMiddleEnough are separate fields, so the class does not reduce
        /// them to a single position and both can be true together.
        /// </summary>
        public bool TopRamMiddleEnough
        {
            get { return _TopRamMiddleEnough; }
            set
            {
                _TopRamMiddleEnough = value;
                OnPropertyChanged("TopRamMiddleEnough");
            }
        }


        /// <summary>
        /// 下卸料门开到位
        /// </summary>
        private bool _OpenDischargeDoorEnough = false;
        /// <summary>
        /// As with the feeding door pair, a true here does not clear CloseDischargeDoorEnough; the
        /// writer has to assign each flag of the pair itself.
        /// </summary>
        public bool OpenDischargeDoorEnough
        {
            get { return _OpenDischargeDoorEnough; }
            set
            {
                _OpenDischargeDoorEnough = value;
                OnPropertyChanged("OpenDischargeDoorEnough");
            }
        }

        /// <summary>
        /// 下卸料门关到位
        /// </summary>
        private bool _CloseDischargeDoorEnough = false;
        public bool CloseDischargeDoorEnough
        {
            get { return _CloseDischargeDoorEnough; }
            set
            {
                _CloseDischargeDoorEnough = value;
                OnPropertyChanged("CloseDischargeDoorEnough");
            }
        }

        /// <summary>
        /// 密炼机自动控制模式（手动）
        /// </summary>
        private bool _MixerControlMode = false;
        /// <summary>
        /// Only a bool is stored; which control mode true stands for is fixed by the code that
        /// assigns it, not by this class.
        /// </summary>
        public bool MixerControlMode
        {
            get { return _MixerControlMode; }
            set
            {
                _MixerControlMode = value;
                OnPropertyChanged("MixerControlMode");
            }
        }

        /// <summary>
        /// 卸料门锁到位
        /// </summary>
        private bool _DischargeDoorLockEnough = false;
        /// <summary>
        /// Lock and unlock positions are separate flags too; a caller moving from one to the other
        /// must write both, or both may be left true.
        /// </summary>
        public bool DischargeDoorLockEnough
        {
            get { return _DischargeDoorLockEnough; }
            set
            {
                _DischargeDoorLockEnough = value;
                OnPropertyChanged("DischargeDoorLockEnough");
            }
        }

        /// <summary>
        /// 卸料门开锁到位
        /// </summary>
        private bool _DischargeDoorUnLockEnough = false;
        public bool DischargeDoorUnLockEnough
        {
            get { return _DischargeDoorUnLockEnough; }
            set
            {
                _DischargeDoorUnLockEnough = value;
                OnPropertyChanged("DischargeDoorUnLockEnough");
            }
        }

        /// <summary>
        /// 主机停止
        /// </summary>
        private bool _HostMotorStop = false;
        /// <summary>
        /// Stop and run are kept as two fields rather than one, and setting either leaves the other
        /// unchanged, so a reader must check both to know the motor state.
        /// </summary>
        public bool HostMotorStop
        {
            get { return _HostMotorStop; }
            set
            {
                _HostMotorStop = value;
                OnPropertyChanged("HostMotorStop");
            }
        }

        /// <summary>
        /// 主机运行
        /// </summary>
        private bool _HostMotorRun = false;
        public bool HostMotorRun
        {
            get { return _HostMotorRun; }
            set
            {
                _HostMotorRun = value;
                OnPropertyChanged("HostMotorRun");
            }
        }

        /// <summary>
        /// 暂停(卸料状态)
        /// </summary>
        private bool _MixerPause = false;
        /// <summary>
        /// MixerPause has no link to HostMotorRun or HostMotorStop; setting it changes nothing else
        /// in the object.
        /// </summary>
        public bool MixerPause
        {
            get { return _MixerPause; }
            set
            {
                _MixerPause = value;
                OnPropertyChanged("MixerPause");
            }
        }

        /// <summary>
        /// 加料门开
        /// </summary>
        private bool _FeedingDoorOpen = false;
        /// <summary>
        /// The flags from here down to DischargeDoorUnLock pair by name with the ...Enough flags
        /// above but are not linked to them; setting FeedingDoorOpen leaves FeedingDoorOpenEnough
        /// as it was.
        /// </summary>
        public bool FeedingDoorOpen
        {
            get { return _FeedingDoorOpen; }
            set
            {
                _FeedingDoorOpen = value;
                OnPropertyChanged("FeedingDoorOpen");
            }
        }

        /// <summary>
        /// 加料门关
        /// </summary>
        private bool _FeedingDoorClose = false;
        public bool FeedingDoorClose
        {
            get { return _FeedingDoorClose; }
            set
            {
                _FeedingDoorClose = value;
                OnPropertyChanged("FeedingDoorClose");
            }
        }
    
        /// <summary>
        /// 上顶栓上升
        /// </summary>
        private bool _TopRamUp = false;
        public bool TopRamUp
        {
            get { return _TopRamUp; }
            set
            {
                _TopRamUp = value;
                OnPropertyChanged("TopRamUp");
            }
        }
   
        /// <summary>
        /// 上顶栓下降
        /// </summary>
        private bool _TopRamDown = false;
        /// <summary>
        /// TopRamDown and TopRamUp can both hold true, as no setter clears its counterpart.
        /// </summary>
        public bool TopRamDown
        {
            get { return _TopRamDown; }
            set
            {
                _TopRamDown = value;
                OnPropertyChanged("TopRamDown");
            }
        }

        /// <summary>
        /// 下卸料门开
        /// </summary>
        private bool _OpenDischargeDoor = false;
        public bool OpenDischargeDoor
        {
            get { return _OpenDischargeDoor; }
            set
            {
                _OpenDischargeDoor = value;
                OnPropertyChanged("OpenDischargeDoor");
            }
        }

        /// <summary>
        /// 下卸料门关
        /// </summary>
        private bool _CloseDischargeDoor = false;
        public bool CloseDischargeDoor
        {
            get { return _CloseDischargeDoor; }
            set
            {
                _CloseDischargeDoor = value;
                OnPropertyChanged("CloseDischargeDoor");
            }
        }


        /// <summary>
        /// 卸料门锁
        /// </summary>
        private bool _DischargeDoorLock = false;
        public bool DischargeDoorLock
        {
            get { return _DischargeDoorLock; }
            set
            {
                _DischargeDoorLock = value;
                OnPropertyChanged("DischargeDoorLock");
            }
        }

        /// <summary>
        /// 卸料门开锁
        /// </summary>
        private bool _DischargeDoorUnLock = false;
        public bool DischargeDoorUnLock
        {
            get { return _DischargeDoorUnLock; }
            set
            {
                _DischargeDoorUnLock = value;
                OnPropertyChanged("DischargeDoorUnLock");
            }
        }

        /// <summary>
        /// 反转或合上
        /// </summary>
        private bool _ReverseOrFallen = false;
        public bool ReverseOrFallen
        {
            get { return _ReverseOrFallen; }
            set
            {
                _ReverseOrFallen = value;
                OnPropertyChanged("ReverseOrFallen");
            }
        }

        /// <summary>
        /// 存放卡盘
        /// </summary>
        private bool _ExistLatch = false;
        public bool ExistLatch
        {
            get { return _ExistLatch; }
            set
            {
                _ExistLatch = value;
                OnPropertyChanged("ExistLatch");
            }
        }
    
        /// <summary>
        /// 密联加料门开到位
        /// </summary>
        private bool _HMixerFeedingDoorOpenEnough = false;
        /// <summary>
        /// The prefixed flags from here down have their own backing fields; they neither mirror nor
        /// update the unprefixed flags above with similar names.
        /// </summary>
        public bool HMixerFeedingDoorOpenEnough
        {
            get { return _HMixerFeedingDoorOpenEnough; }
            set
            {
                _HMixerFeedingDoorOpenEnough = value;
                OnPropertyChanged("HMixerFeedingDoorOpenEnough");
            }
        }

        /// <summary>
        /// 密联加料门关到位
        /// </summary>
        private bool _HMixerFeedingDoorCloseEnough = false;
        public bool HMixerFeedingDoorCloseEnough
        {
            get { return _HMixerFeedingDoorCloseEnough; }
            set
            {
                _HMixerFeedingDoorCloseEnough = value;
                OnPropertyChanged("HMixerFeedingDoorCloseEnough");
            }
        }

        /// <summary>
        /// 密联门到位
        /// </summary>
        private bool _HDischargeDoorOpenEnough = false;
        public bool HDischargeDoorOpenEnough
        {
            get { return _HDischargeDoorOpenEnough; }
            set
            {
                _HDischargeDoorOpenEnough = value;
                OnPropertyChanged("HDischargeDoorOpenEnough");
            }
        }

        /// <summary>
        /// 密联门未到位
        /// </summary>
        private bool _HDischargeDoorCloseEnough = false;
        public bool HDischargeDoorCloseEnough
        {
            get { return _HDischargeDoorCloseEnough; }
            set
            {
                _HDischargeDoorCloseEnough = value;
                OnPropertyChanged("HDischargeDoorCloseEnough");
            }
        }

        /// <summary>
        /// 密开门到位
        /// </summary>
        private bool _LDischargeDoorOpenEnough = false;
        public bool LDischargeDoorOpenEnough
        {
            get { return _LDischargeDoorOpenEnough; }
            set
            {
                _LDischargeDoorOpenEnough = value;
                OnPropertyChanged("LDischargeDoorOpenEnough");
            }
        }

        /// <summary>
        /// 密关门到位
        /// </summary>
        private bool _LDischargeDoorCloseEnough = false;
        public bool LDischargeDoorCloseEnough
        {
            get { return _LDischargeDoorCloseEnough; }
            set
            {
                _LDischargeDoorCloseEnough = value;
                OnPropertyChanged("LDischargeDoorCloseEnough");
            }
        }
    
        /// <summary>
        /// 低密炼机位卸料位
        /// </summary>
        private bool _HighLowMixerDischarge = false;
        public bool HighLowMixerDischarge
        {
            get { return _HighLowMixerDischarge; }
            set
            {
                _HighLowMixerDischarge = value;
                OnPropertyChanged("HighLowMixerDischarge");
            }
        }

        /// <summary>
        /// 手动加料完成状态
        /// </summary>
        private bool _HandFeedingComplete = false;
        /// <summary>
        /// Like the rest, this flag is never cleared by the class itself; it stays true until some
        /// caller assigns false.
        /// </summary>
        public bool HandFeedingComplete
        {
            get { return _HandFeedingComplete; }
            set
            {
                _HandFeedingComplete = value;
                OnPropertyChanged("HandFeedingComplete");
            }
        }

        /// <summary>
        /// 密联机自动控制状态（手动）
        /// </summary>
        private bool _HighMixerControlMode = false;
        public bool HighMixerControlMode
        {
            get { return _HighMixerControlMode; }
            set
            {
                _HighMixerControlMode = value;
                OnPropertyChanged("HighMixerControlMode");
            }
        }
    
        /// <summary>
        /// 密联机主机高速运行
        /// </summary>
        private bool _HHostMotorRun = false;
        /// <summary>
        /// HHostMotorRun and LHostMotorRun are independent, so both can be true at once; the class
        /// stores whatever pair it is given.
        /// </summary>
        public bool HHostMotorRun
        {
            get { return _HHostMotorRun; }
            set
            {
                _HHostMotorRun = value;
                OnPropertyChanged("HHostMotorRun");
            }
        }
    
        /// <summary>
        /// 低速运行主机
        /// </summary>
        private bool _LHostMotorRun = false;
        public bool LHostMotorRun
        {
            get { return _LHostMotorRun; }
            set
            {
                _LHostMotorRun = value;
                OnPropertyChanged("LHostMotorRun");
            }
        }

        /// <summary>
        /// 密联暂停(卸料状态)
        /// </summary>
        private bool _HighMixerPause = false;
        /// <summary>
        /// HighMixerPause and LowMixerPause are separate fields; writing one leaves the other and
        /// the unprefixed MixerPause untouched.
        /// </summary>
        public bool HighMixerPause
        {
            get { return _HighMixerPause; }
            set
            {
                _HighMixerPause = value;
                OnPropertyChanged("HighMixerPause");
            }
        }

        /// <summary>
        /// 密联暂停(卸料状态)
        /// </summary>
        private bool _LowMixerPause = false;
        public bool LowMixerPause
        {
            get { return _LowMixerPause; }
            set
            {
                _LowMixerPause = value;
                OnPropertyChanged("LowMixerPause");
            }
        }

        /// <summary>
        /// 密运行状态
        /// </summary>
        private bool _HighMixerRunning = false;
        /// <summary>
        /// HighMixerRunning is not derived from HHostMotorRun or the speed flags; it changes only
        /// when assigned.
        /// </summary>
        public bool HighMixerRunning
        {
            get { return _HighMixerRunning; }
            set
            {
                _HighMixerRunning = value;
                OnPropertyChanged("HighMixerRunning");
            }
        }
    
        /// <summary>
        /// 密联运行状态
        /// </summary>
        private bool _LowMixerRunning;
        /// <summary>
        /// This backing field has no initializer, but a bool field defaults to false, so it starts
        /// in the same state as the others.
        /// </summary>
        public bool LowMixerRunning
        {
            get { return _LowMixerRunning; }
            set
            {
                _LowMixerRunning = value;
                OnPropertyChanged("LowMixerRunning");
            }
        }

        /// <summary>
        /// 密联高速连续
        /// </summary>
        private bool _HighMixerHighSpeed = false;
        /// <summary>
        /// HighMixerHighSpeed is a bool separate from the string HighLowSpeed below; setting one
        /// does not update the other.
        /// </summary>
        public bool HighMixerHighSpeed
        {
            get { return _HighMixerHighSpeed; }
            set
            {
                _HighMixerHighSpeed = value;
                OnPropertyChanged("HighMixerHighSpeed");
            }
        }
        /// <summary>
        /// 低高速//0-低速1-高速
        /// </summary>
        private string _HighLowSpeed = "";
        /// <summary>
        /// Kept as a string, unlike the int HighLowSpeed in ProcessConfigNotify, so the two cannot
        /// be assigned to each other without a conversion.
        /// </summary>
        public string HighLowSpeed
        {
            get { return _HighLowSpeed; }
            set
            {
                // Any string is accepted, null included, so a consumer must handle values besides
                // "0" and "1", such as the empty string held until the first assignment.
                _HighLowSpeed = value;
                OnPropertyChanged("HighLowSpeed");
            }
        }
	}
}
