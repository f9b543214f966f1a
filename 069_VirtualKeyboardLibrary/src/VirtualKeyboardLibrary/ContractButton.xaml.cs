/*
 * Code-behind for a user control that only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using VirtualKeyboardLibrary.Control;

namespace VirtualKeyboardLibrary
{
	public partial class ContractButton : UserControl
	{
		public ContractButton()
		{
			InitializeComponent();
		}
	}
}
