#pragma warning disable 1591

namespace ApneaStaticTrainer {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 52 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.DockPanel _mainPanel;
        
        #line default
        #line hidden
        
        
        #line 79 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualStateGroup VisualStateGroup;
        
        #line default
        #line hidden
        
        
        #line 82 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualState ProgrammStoppedState;
        
        #line default
        #line hidden
        
        
        #line 85 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualState ProgrammPausedState;
        
        #line default
        #line hidden
        
        
        #line 88 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualState ProgrammRunningState;
        
        #line default
        #line hidden
        
        
        #line 91 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualState ProgrammSavingState;
        
        #line default
        #line hidden
        
        
        #line 94 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualState ProgrammNormalState;
        
        #line default
        #line hidden
        
        
        #line 99 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualState ShowCalendarState;
        
        #line default
        #line hidden
        
        
        #line 123 "..\..\View\MainWindow.xaml"
        internal System.Windows.VisualState ShowWorkoutState;
        
        #line default
        #line hidden
        
        
        #line 148 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _titleBorder;
        
        #line default
        #line hidden
        
        
        #line 210 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Button _btnAbout;
        
        #line default
        #line hidden
        
        
        #line 229 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _menuBorder;
        
        #line default
        #line hidden
        
        
        #line 231 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Menu _mainMenu;
        
        #line default
        #line hidden
        
        
        #line 235 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.MenuItem OpenMenu;
        
        #line default
        #line hidden
        
        
        #line 240 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.MenuItem SaveMenu;
        
        #line default
        #line hidden
        
        
        #line 268 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Button _btnHistory;
        
        #line default
        #line hidden
        
        
        #line 281 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Button _btnWorkout;
        
        #line default
        #line hidden
        
        
        #line 342 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _leftMainBorder;
        
        #line default
        #line hidden
        
        
        #line 352 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _titleInitialData;
        
        #line default
        #line hidden
        
        
        #line 356 "..\..\View\MainWindow.xaml"
        internal System.Windows.Shapes.Path _pathStar;
        
        #line default
        #line hidden
        
        
        #line 361 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock _txtInisialDataHeader;
        
        #line default
        #line hidden
        
        
        #line 370 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _initialDataDetails;
        
        #line default
        #line hidden
        
        
        #line 395 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Button _btnStart;
        
        #line default
        #line hidden
        
        
        #line 401 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Button _btnPause;
        
        #line default
        #line hidden
        
        
        #line 407 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Button _btnStop;
        
        #line default
        #line hidden
        
        
        #line 414 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton _btnHeart;
        
        #line default
        #line hidden
        
        
        #line 443 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _runningSession;
        
        #line default
        #line hidden
        
        
        #line 656 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _runningSessionBottom;
        
        #line default
        #line hidden
        
        
        #line 686 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _rightMainBorder;
        
        #line default
        #line hidden
        
        
        #line 699 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.ItemsControl _listSequence;
        
        #line default
        #line hidden
        
        
        #line 759 "..\..\View\MainWindow.xaml"
        internal Views.HistoryView _historyView;
        
        #line default
        #line hidden
        
        
        #line 779 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.StackPanel _aboutWindow;
        
        #line default
        #line hidden
        
        
        #line 786 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border Header;
        
        #line default
        #line hidden
        
        
        #line 790 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock HeaderTextBlock;
        
        #line default
        #line hidden
        
        
        #line 801 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Grid ContentGrid;
        
        #line default
        #line hidden
        
        
        #line 1249 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border Footer;
        
        #line default
        #line hidden
        
        
        #line 1260 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Button _btnCloseAbout;
        
        #line default
        #line hidden
        
        
        #line 1272 "..\..\View\MainWindow.xaml"
        internal System.Windows.Controls.Border _savingWindow;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ApneaStaticTrainer;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\View\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((MainWindow)(target)).Closed += new System.EventHandler(this.Window_Closed);
            return;
            case 2:
            this._mainPanel = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 3:
            this.VisualStateGroup = ((System.Windows.VisualStateGroup)(target));
            return;
            case 4:
            this.ProgrammStoppedState = ((System.Windows.VisualState)(target));
            return;
            case 5:
            this.ProgrammPausedState = ((System.Windows.VisualState)(target));
            return;
            case 6:
            this.ProgrammRunningState = ((System.Windows.VisualState)(target));
            return;
            case 7:
            this.ProgrammSavingState = ((System.Windows.VisualState)(target));
            return;
            case 8:
            this.ProgrammNormalState = ((System.Windows.VisualState)(target));
            return;
            case 9:
            this.ShowCalendarState = ((System.Windows.VisualState)(target));
            return;
            case 10:
            this.ShowWorkoutState = ((System.Windows.VisualState)(target));
            return;
            case 11:
            this._titleBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 12:
            this._btnAbout = ((System.Windows.Controls.Button)(target));
            return;
            case 13:
            ((System.Windows.Documents.Hyperlink)(target)).RequestNavigate += new System.Windows.Navigation.RequestNavigateEventHandler(this.Hyperlink_RequestNavigate);
            return;
            case 14:
            this._menuBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 15:
            this._mainMenu = ((System.Windows.Controls.Menu)(target));
            return;
            case 16:
            this.OpenMenu = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 17:
            this.SaveMenu = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 18:
            this._btnHistory = ((System.Windows.Controls.Button)(target));
            return;
            case 19:
            this._btnWorkout = ((System.Windows.Controls.Button)(target));
            return;
            case 20:
            this._leftMainBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 21:
            this._titleInitialData = ((System.Windows.Controls.Border)(target));
            return;
            case 22:
            this._pathStar = ((System.Windows.Shapes.Path)(target));
            return;
            case 23:
            this._txtInisialDataHeader = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 24:
            this._initialDataDetails = ((System.Windows.Controls.Border)(target));
            return;
            case 25:
            this._btnStart = ((System.Windows.Controls.Button)(target));
            return;
            case 26:
            this._btnPause = ((System.Windows.Controls.Button)(target));
            return;
            case 27:
            this._btnStop = ((System.Windows.Controls.Button)(target));
            return;
            case 28:
            this._btnHeart = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 29:
            this._runningSession = ((System.Windows.Controls.Border)(target));
            return;
            case 30:
            this._runningSessionBottom = ((System.Windows.Controls.Border)(target));
            return;
            case 31:
            this._rightMainBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 32:
            this._listSequence = ((System.Windows.Controls.ItemsControl)(target));
            return;
            case 33:
            this._historyView = ((ApneaStaticTrainer.Views.HistoryView)(target));
            return;
            case 34:
            this._aboutWindow = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 35:
            this.Header = ((System.Windows.Controls.Border)(target));
            return;
            case 36:
            this.HeaderTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 37:
            this.ContentGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 38:
            this.Footer = ((System.Windows.Controls.Border)(target));
            return;
            case 39:
            this._btnCloseAbout = ((System.Windows.Controls.Button)(target));
            return;
            case 40:
            this._savingWindow = ((System.Windows.Controls.Border)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
