/*
 * A WPF control that holds three independent boolean door and ram states as dependency properties
 * for its default style to show. The static constructor selects that style. Nothing here ties one
 * state to another, so all three can be true at once.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControl
{
    /// <summary>
    /// Mixer door and ram states: discharge door open (PaiLiao), top ram up (ShangDingShuan) and
    /// feeding door open (RuJiaoMen).
    /// </summary>
    public class ccMixerState : Control
    {
        /// <summary>
        /// All three start false, and no change callback is registered, so a new value reaches the
        /// screen only through the style's bindings.
        /// </summary>
        public static readonly DependencyProperty PaiLiaoProperty = DependencyProperty.Register("PaiLiao", typeof(bool), typeof(ccMixerState), new PropertyMetadata(false));
        public static readonly DependencyProperty ShangDingShuanProperty = DependencyProperty.Register("ShangDingShuan", typeof(bool), typeof(ccMixerState), new PropertyMetadata(false));
        public static readonly DependencyProperty RuJiaoMenProperty = DependencyProperty.Register("RuJiaoMen", typeof(bool), typeof(ccMixerState), new PropertyMetadata(false));

        static ccMixerState()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixerState), new FrameworkPropertyMetadata(typeof(ccMixerState)));
        }

        public bool PaiLiao
        {
            get { return (bool)GetValue(PaiLiaoProperty); }
            set { SetValue(PaiLiaoProperty, value); }
        }

        public bool ShangDingShuan
        {
            get { return (bool)GetValue(ShangDingShuanProperty); }
            set { SetValue(ShangDingShuanProperty, value); }
        }

        public bool RuJiaoMen
        {
            get { return (bool)GetValue(RuJiaoMenProperty); }
            set { SetValue(RuJiaoMenProperty, value); }
        }
    }
}
