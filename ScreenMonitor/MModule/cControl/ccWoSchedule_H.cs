/*
 * Horizontal form of ccWoSchedule that adds one string dependency property, FormulaTitle, whose
 * default is the text "配方". It also registers its own default style key, so WPF applies a style
 * keyed to ccWoSchedule_H rather than the base type's.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    // 工單進程條-横式
    public class ccWoSchedule_H : ccWoSchedule
    {
        // 配方Title
        public static readonly DependencyProperty FormulaTitleProperty;

        // 靜態建構
        static ccWoSchedule_H()
        {
            // 配方Title
            FormulaTitleProperty = DependencyProperty.Register(
                "FormulaTitle",
                typeof(string),
                typeof(ccWoSchedule_H),
                new UIPropertyMetadata("配方")
            );

            // Without this override, the control would use the style resolved for its base type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccWoSchedule_H), new FrameworkPropertyMetadata(typeof(ccWoSchedule_H)));
        }

        //================================================================
        // 屬性
        //================================================================

        // 配方Title
        public string FormulaTitle
        {
            get
            {
                // The cast holds because the property is registered with type string and a string
                // default.
                return (string)GetValue(FormulaTitleProperty);
            }
            set
            {
                SetValue(FormulaTitleProperty, value);
            }
        }
    }
}
