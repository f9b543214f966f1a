/*
 * Code-behind for a keyboard variant that names the view model's key models after its XAML buttons
 * and offers a hide command and a sound flag. The constructor takes the KeyboardViewModel from the
 * ObjectDataProvider DataContext after InitializeComponent. On Loaded, the button at each array
 * index writes its Name into the KeyModel at the same index of TheKeyModels, so both sequences
 * must list keys in the same order. Clicking hide runs the host-bound HideCommand with this
 * control as its parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Sellaza.VirtualKeyboard.ViewModels;
using VirtualKeyboardLibrary.ViewModels;

namespace VirtualKeyboardLibrary
{
  public partial class KeyboardFiguredEnterFr : UserControl
  {
    #region Dependency Properties
    //声明Command的属性
    public static readonly DependencyProperty HideCommandProperty = DependencyProperty.Register("HideCommand",
      typeof(ICommand), typeof(KeyboardFiguredEnterFr),
      new FrameworkPropertyMetadata(null));

    //创建Command属性
    public ICommand HideCommand
    {
      get { return (ICommand)GetValue(HideCommandProperty); }
      set { SetValue(HideCommandProperty, value); }
    }
    #endregion

    #region Fields
    private Button[] _keyboardButtons = null;
    private KeyboardViewModel _viewModel = null;
    #endregion
    //声明是否启用声音增强
    private bool _isSoundEnabled = true;



    #region Constructor
    public KeyboardFiguredEnterFr()
    {
      InitializeComponent();
      // The context must be an ObjectDataProvider that the markup has already set, or the cast or
      // the Data access fails.
      var vm = (ObjectDataProvider)DataContext;
      this._viewModel = (KeyboardViewModel)vm.Data;

      this.Loaded += OnLoaded;
      IsVisibleChanged += KeyboardCommonEnter_IsVisibleChanged;
    }

    #endregion Constructor

    #region Event

    private void KeyboardCommonEnter_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // This array has 49 buttons, two more than the other layout, because it adds btnVK_Oem8 and
      // btnVK_OemSlash. TheKeyModels needs at least 49 entries ordered to match, or indexing in
      // the loop fails.
      _keyboardButtons = new Button[] {
        btnVK_Oem3,btnVK_1,btnVK_2,btnVK_3,btnVK_4,btnVK_5,btnVK_6,btnVK_7,btnVK_8,btnVK_9,btnVK_0,btnVK_OemMinus,btnVK_OemPlus,
        btnVK_Q,btnVK_W,btnVK_E,btnVK_R,btnVK_T,btnVK_Y,btnVK_U,btnVK_I,btnVK_O,btnVK_P,btnVK_OemOpenBrackets,btnVK_Oem6,
        btnVK_A,btnVK_S,btnVK_D,btnVK_F,btnVK_G,btnVK_H,btnVK_J,btnVK_K,btnVK_L,btnVK_Oem1,btnVK_Oem7,btnVK_Oem8,
        btnVK_Z,btnVK_X,btnVK_C,btnVK_V,btnVK_B,btnVK_N,btnVK_M,btnVK_OemComma,btnVK_OemPeriod,btnVK_OemQuestion,btnVK_OemSlash,
        btnVK_CtrlAlt };

      for (int i = 0, count = _keyboardButtons.Length; i < count; i++)
      {
        Button keyBoardButton = _keyboardButtons[i];
        KeyModel keyMode = this._viewModel.TheKeyModels[i];

        keyMode.KeyName = keyBoardButton.Name;
      }
    }
    #endregion
    /// <summary>
    /// Defaults to true. The setter only stores the value and raises no change notification, so
    /// bindings do not see updates made from code.
    /// </summary>
    public bool IsSoundEnabled
    {
      get { return _isSoundEnabled; }

      set
      {
        _isSoundEnabled = value;
      }
    }



    private void btnVK_Hide_Click(object sender, RoutedEventArgs e)
    {
      // A null HideCommand makes the click do nothing; otherwise the command receives this
      // control.
      HideCommand?.Execute((this));
    }
  }
}
