/*
 * Code-behind for a logo control that places itself at the top right and draws at 20% opacity.
 */
using System.Windows.Controls;
using System.Windows;

namespace Sellaza.BaseLibWpf.Display
{
    public partial class Logo : UserControl
    {
        public Logo()
        {
            InitializeComponent();
            this.HorizontalAlignment = HorizontalAlignment.Right;
            this.Opacity = 0.2;
            this.VerticalAlignment = VerticalAlignment.Top;
        }
    }
}
