using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using RALDATIA.Common;
using Sellaza.VirtualKeyboard.KeyAssignmentSets;
using Sellaza.VirtualKeyboard.Layouts;
using Sellaza.VirtualKeyboard.ViewModels;
using NLog;

namespace VirtualKeyboardLibrary.ViewModels
{
	/// <summary>
	/// View model of one keyboard panel: the key models of the current layout, the key colours, the
	/// Shift, Caps Lock and AltGr state, and the commands the buttons run. Pressing a key types its
	/// shown glyph into the application that has the focus.
	/// </summary>
	public class KeyboardViewModel : ObservableObject, IDisposable
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private KeyAssignmentSet _keyAssignments;
		private List<KeyModel> _theKeyModels;
		private Brush _background = new SolidColorBrush(Color.FromRgb(0x30, 0x30, 0x30));
		private Brush _keyBackground = new SolidColorBrush(Color.FromRgb(0x50, 0x50, 0x50));
		private Brush _keyForeground = Brushes.White;
		private Brush _keyPressedBackground = new SolidColorBrush(Color.FromRgb(0x90, 0x90, 0x90));
		private Brush _keyPressedForeground = Brushes.White;
		private bool _isShiftLock;
		private bool _isCapsLock;
		private bool _isInAltGrState;

		public KeyboardViewModel()
		{
			KeyModel.theKeyboardViewModel ??= this;
			KeyPressedCommand = new RelayCommand(OnKeyPressed);
			ShiftCommand = new RelayCommand(_ => IsShiftLock = !IsShiftLock);
			CapsLockCommand = new RelayCommand(_ => IsCapsLock = !IsCapsLock);
			AltGrCommand = new RelayCommand(_ => IsInAltGrState = IsAltGrKeyUsed && !IsInAltGrState);
			BackspaceCommand = new RelayCommand(_ => KeyboardInput.PressKey(KeyboardInput.VK_BACK));
			TabCommand = new RelayCommand(_ => KeyboardInput.PressKey(KeyboardInput.VK_TAB));
			EnterCommand = new RelayCommand(_ => KeyboardInput.PressKey(KeyboardInput.VK_RETURN));
			SpaceCommand = new RelayCommand(_ => KeyboardInput.Type(" "));
			SetLanguage("en");
		}

		public List<KeyModel> TheKeyModels
		{
			get => _theKeyModels;
			private set => SetProperty(ref _theKeyModels, value);
		}

		public bool IsAltGrKeyUsed => _keyAssignments.IsAltGrKeyUsed;

		public FlowDirection FlowDirection => _keyAssignments.FlowDirection;

		public Brush Background
		{
			get => _background;
			set => SetProperty(ref _background, value);
		}

		public Brush KeyBackground
		{
			get => _keyBackground;
			set => SetProperty(ref _keyBackground, value);
		}

		public Brush KeyForeground
		{
			get => _keyForeground;
			set => SetProperty(ref _keyForeground, value);
		}

		public Brush KeyPressedBackground
		{
			get => _keyPressedBackground;
			set => SetProperty(ref _keyPressedBackground, value);
		}

		public Brush KeyPressedForeground
		{
			get => _keyPressedForeground;
			set => SetProperty(ref _keyPressedForeground, value);
		}

		/// <summary>
		/// Shift applies to the next typed key only.
		/// </summary>
		public bool IsShiftLock
		{
			get => _isShiftLock;
			set => SetProperty(ref _isShiftLock, value, RefreshKeys);
		}

		public bool IsCapsLock
		{
			get => _isCapsLock;
			set => SetProperty(ref _isCapsLock, value, RefreshKeys);
		}

		/// <summary>
		/// Switched by the AltGr and Ctrl+Alt keys; it stays on until switched off.
		/// </summary>
		public bool IsInAltGrState
		{
			get => _isInAltGrState;
			set => SetProperty(ref _isInAltGrState, value, RefreshKeys);
		}

		public ICommand KeyPressedCommand { get; }
		public ICommand ShiftCommand { get; }
		public ICommand CapsLockCommand { get; }
		public ICommand AltGrCommand { get; }
		public ICommand BackspaceCommand { get; }
		public ICommand TabCommand { get; }
		public ICommand EnterCommand { get; }
		public ICommand SpaceCommand { get; }

		/// <summary>
		/// de, fr, it and he have their own layouts; any other code shows English.
		/// </summary>
		public void SetLanguage(string language)
		{
			_logger.Trace($"Set language {language}");
			_keyAssignments = KeyboardLayouts.ForLanguage(language);
			_isShiftLock = false;
			_isInAltGrState = false;
			TheKeyModels = _keyAssignments.GetKeyModels();
			OnPropertyChanged(nameof(IsAltGrKeyUsed));
			OnPropertyChanged(nameof(FlowDirection));
			RefreshKeys();
		}

		private void OnKeyPressed(object parameter)
		{
			if (parameter is CtrlAltKeyModel)
			{
				AltGrCommand.Execute(null);
				return;
			}

			// A key without a model (the standard panel's backslash) passes its text itself.
			var text = parameter is KeyModel key ? key.Text : parameter as string;
			if (string.IsNullOrEmpty(text))
				return;

			KeyboardInput.Type(text);
			if (IsShiftLock)
				IsShiftLock = false;
		}

		private void RefreshKeys()
		{
			if (_theKeyModels == null)
				return;
			foreach (var key in _theKeyModels)
				key.NotifyTextChanged();
		}

		public void Dispose()
		{
			if (KeyModel.theKeyboardViewModel == this)
				KeyModel.theKeyboardViewModel = null;
		}
	}
}
