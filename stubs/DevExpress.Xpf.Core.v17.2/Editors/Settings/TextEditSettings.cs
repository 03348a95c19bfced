// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Settings.TextEditSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class TextEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty MaskTypeProperty =
            DependencyProperty.Register(nameof(MaskType), typeof(MaskType), typeof(TextEditSettings), new PropertyMetadata(MaskType.None));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register(nameof(Mask), typeof(string), typeof(TextEditSettings), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty MaskBeepOnErrorProperty =
            DependencyProperty.Register(nameof(MaskBeepOnError), typeof(bool), typeof(TextEditSettings));

        public static readonly DependencyProperty MaskSaveLiteralProperty =
            DependencyProperty.Register(nameof(MaskSaveLiteral), typeof(bool), typeof(TextEditSettings), new PropertyMetadata(true));

        public static readonly DependencyProperty MaskShowPlaceHoldersProperty =
            DependencyProperty.Register(nameof(MaskShowPlaceHolders), typeof(bool), typeof(TextEditSettings), new PropertyMetadata(true));

        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty =
            DependencyProperty.Register(nameof(MaskUseAsDisplayFormat), typeof(bool), typeof(TextEditSettings));

        public static readonly DependencyProperty AllowNullInputProperty =
            DependencyProperty.Register(nameof(AllowNullInput), typeof(bool), typeof(TextEditSettings), new PropertyMetadata(true));

        public static readonly DependencyProperty NullValueProperty =
            DependencyProperty.Register(nameof(NullValue), typeof(object), typeof(TextEditSettings));

        public MaskType MaskType
        {
            get { return (MaskType)GetValue(MaskTypeProperty); }
            set { SetValue(MaskTypeProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public bool MaskBeepOnError
        {
            get { return (bool)GetValue(MaskBeepOnErrorProperty); }
            set { SetValue(MaskBeepOnErrorProperty, value); }
        }

        public bool MaskSaveLiteral
        {
            get { return (bool)GetValue(MaskSaveLiteralProperty); }
            set { SetValue(MaskSaveLiteralProperty, value); }
        }

        public bool MaskShowPlaceHolders
        {
            get { return (bool)GetValue(MaskShowPlaceHoldersProperty); }
            set { SetValue(MaskShowPlaceHoldersProperty, value); }
        }

        public bool MaskUseAsDisplayFormat
        {
            get { return (bool)GetValue(MaskUseAsDisplayFormatProperty); }
            set { SetValue(MaskUseAsDisplayFormatProperty, value); }
        }

        public bool AllowNullInput
        {
            get { return (bool)GetValue(AllowNullInputProperty); }
            set { SetValue(AllowNullInputProperty, value); }
        }

        public object NullValue
        {
            get { return GetValue(NullValueProperty); }
            set { SetValue(NullValueProperty, value); }
        }

        protected override void AssignToEditCore(IBaseEdit edit)
        {
            base.AssignToEditCore(edit);
            var baseEdit = edit as BaseEdit;

            if (baseEdit != null)
            {
                SetValueFromSettings(AllowNullInputProperty, () => baseEdit.AllowNullInput = AllowNullInput);
                SetValueFromSettings(NullValueProperty, () => baseEdit.NullValue = NullValue);
            }

            var textEdit = edit as TextEditBase;

            if (textEdit == null)
            {
                return;
            }

            SetValueFromSettings(MaskTypeProperty, () => textEdit.MaskType = MaskType);
            SetValueFromSettings(MaskProperty, () => textEdit.Mask = Mask);
            SetValueFromSettings(MaskBeepOnErrorProperty, () => textEdit.MaskBeepOnError = MaskBeepOnError);
            SetValueFromSettings(MaskSaveLiteralProperty, () => textEdit.MaskSaveLiteral = MaskSaveLiteral);
            SetValueFromSettings(MaskShowPlaceHoldersProperty, () => textEdit.MaskShowPlaceHolders = MaskShowPlaceHolders);
            SetValueFromSettings(MaskUseAsDisplayFormatProperty, () => textEdit.MaskUseAsDisplayFormat = MaskUseAsDisplayFormat);
        }
    }
}
