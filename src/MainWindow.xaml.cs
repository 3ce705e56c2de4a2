/*
 * On close, stores the start data as the default session unless it is marked invalid; clicking a
 * hyperlink opens its address through the operating system shell.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace ApneaStaticTrainer
{
  public partial class MainWindow : Window
  {
    public MainWindow()
    {
      InitializeComponent();
    }

    private void Window_Closed(object sender, EventArgs e)
    {
      if (!ViewModelLocator.ApneaTrainerVm.StartData.Invalid)
      {
        ViewModelLocator.ApneaTrainerVm.SaveSessionAsDefault();
      }
    }

    private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
    {
      try
      {
        // If the launch fails, the exception is swallowed and Handled stays false.
        Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
        e.Handled = true;
      }
      catch (Exception)
      {
      }
    }
  }
}
