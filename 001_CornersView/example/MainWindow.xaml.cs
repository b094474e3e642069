using System;
using System.Globalization;
using System.Windows;

namespace CornersViewExample
{
    /// <summary>
    /// Hosts the chart and hands it the five typed levels.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The numbers go to the control as typed; it ignores a count other than five or a value
        /// outside 0.2..1. Text that is not a number, or a number too large for a float, is not
        /// applied.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            string[] parts = LevelsTextBox.Text.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Chart.ArrayLevels = Array.ConvertAll(parts, s => float.Parse(s, CultureInfo.InvariantCulture));
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
        }
    }
}
