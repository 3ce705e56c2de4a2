using System.Windows.Controls;

namespace ApneaStaticTrainer.Views
{
    /// <summary>
    /// The history calendar; its DataContext is the HistoryViewModel.
    /// </summary>
    public partial class HistoryView : UserControl
    {
        public HistoryView()
        {
            InitializeComponent();
        }
    }
}
