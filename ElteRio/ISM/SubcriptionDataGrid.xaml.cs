/*
 * Hosts a WPF DataGrid that lists instrument subscriptions. The DataSource setter binds the grid,
 * and the button calls Recorder.GenerateBitmap.
 */
using DorriVik.BravaTor;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ElteRio.ISM
{
    /// <summary>
    /// Interaction logic for SubcriptionDataGrid.xaml
    /// </summary>
    public partial class SubcriptionDataGrid : UserControl
    {
        IEnumerable dataSource;

        public SubcriptionDataGrid()
        {
            InitializeComponent();
        }

        public IEnumerable DataSource
        {
            get { return dataSource; }
            // Setting the source rebinds the grid's ItemsSource at once, so assigning a new
            // collection replaces every row shown.
            set
            {
                dataSource = value;
                this.DataGrid.ItemsSource = value;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Recorder.GenerateBitmap();
        }
    }
}
