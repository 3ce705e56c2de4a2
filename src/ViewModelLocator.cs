/*
 * Creates each view model and service lazily on first access and keeps them in static fields, so
 * every binding through the locator gets the same instances. Both view models receive one shared
 * history service, so HistoryViewModel subscribes to the item-added event of the same object the
 * trainer view model works with. Inside the designer, mock services are created instead of the
 * real ones.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using ApneaStaticTrainer.Model;

namespace ApneaStaticTrainer
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        static ViewModel.ApneaTrainerViewModel apneaTrainerVM = null;
        static ViewModel.HistoryViewModel historyVM = null;
        static IApneaTrainerHistoryService _historyService;
        static IApneaTrainerService _trainerService;
        
        private static IApneaTrainerHistoryService HistoryService
        {
            get
            {
                // The design-mode check runs only while the field is empty; the service created on
                // first access is kept for the life of the process.
                if (_historyService == null)
                {
                    if(IsIndesignMode)
                    {
                        _historyService = new MockApneaTrainerHistoryService();
                    }
                    else
                    {
                        _historyService = new ApneaTrainerHistoryService();
                    }
                }
                return _historyService;
            }
        }

        private static IApneaTrainerService TrainerService
        {
            get
            {
                if (_trainerService == null)
                {
                    if (IsIndesignMode)
                    {
                        _trainerService = new MockApneaTrainerService();
                    }
                    else
                    {
                        _trainerService = new ApneaTrainerService();
                    }
                }
                return _trainerService;
            }
        }

        public static ViewModel.ApneaTrainerViewModel ApneaTrainerVm
        {
            get
            {
                if (apneaTrainerVM == null)
                {
                    apneaTrainerVM = new ViewModel.ApneaTrainerViewModel(TrainerService, HistoryService);
                }
                return apneaTrainerVM;
            }
        }

        public static ViewModel.HistoryViewModel HistoryVm
        {
            get
            {
                if (historyVM == null)
                {
                    historyVM = new ViewModel.HistoryViewModel(HistoryService);
                }
                return historyVM;
            }
        }

        private static bool IsIndesignMode
        {
            get 
            {
                // The default value of IsInDesignModeProperty's metadata is true inside the WPF
                // designer and false at run time; a process whose name starts with devenv is
                // treated as design mode as well.
                bool IsInDesigner = (bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement)).Metadata.DefaultValue;

            if (!IsInDesigner && Process.GetCurrentProcess().ProcessName.StartsWith("devenv", StringComparison.Ordinal))
                IsInDesigner = true;

            return IsInDesigner;
        }
        }
    }
}
