using System.Windows.Input;
using System.Windows.Media;
using RALDATIA.Common;

namespace VirtualKeyboardLibrary.ViewModels
{
	/// <summary>
	/// Window-level state of the keyboard: its place on the screen, its colours and scale, whether it
	/// may be dragged, and whether it expands and collapses on request.
	/// </summary>
	public class VirtualKeyboardViewModel : ObservableObject
	{
		private double _top;
		private double _left;
		private Brush _background;
		private Brush _foreground;
		private double _scaleValue = 1;
		private bool _isMovable;
		private bool _autoExpand;

		public ICommand ShowCommand { get; set; }

		public double Top
		{
			get => _top;
			set => SetProperty(ref _top, value);
		}

		public double Left
		{
			get => _left;
			set => SetProperty(ref _left, value);
		}

		public Brush Background
		{
			get => _background;
			set => SetProperty(ref _background, value);
		}

		public Brush Foreground
		{
			get => _foreground;
			set => SetProperty(ref _foreground, value);
		}

		public double ScaleValue
		{
			get => _scaleValue;
			set => SetProperty(ref _scaleValue, value);
		}

		public bool IsMovable
		{
			get => _isMovable;
			set => SetProperty(ref _isMovable, value);
		}

		/// <summary>
		/// On when the keyboard was started collapsed; only then do Expand and Collapse commands act.
		/// </summary>
		public bool AutoExpand
		{
			get => _autoExpand;
			set => SetProperty(ref _autoExpand, value);
		}
	}
}
