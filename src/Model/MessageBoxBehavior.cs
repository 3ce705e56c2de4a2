/*
 * Shows a message box whenever a DialogMessage arrives through the default messenger under this
 * behavior's MessageToken, then hands the clicked button's result to the message's callback.
 * Caption, Text, MessageBoxButtons and MessageBoxImage set the box's look, and the message's own
 * Content takes precedence over Text.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Windows.Controls;

namespace ApneaStaticTrainer.Model
{
    public class MessageBoxBehavior : Behavior<FrameworkElement>
    {

        #region DependencyProperties

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(MessageBoxBehavior));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(MessageBoxBehavior));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        #endregion


        public static readonly DependencyProperty MessageTokenProperty =
            DependencyProperty.Register("MessageToken", typeof(string), typeof(MessageBoxBehavior));

        public string MessageToken
        {
            get { return (string)GetValue(MessageTokenProperty); }
            set { SetValue(MessageTokenProperty, value); }
        }

        public MessageBoxButton MessageBoxButtons { get; set; }

        public MessageBoxImage MessageBoxImage { get; set; }

        public MessageBoxResult DefaultResult { get; set; }

        private readonly IMessenger messenger = Messenger.Default;

        protected override void OnAttached()
        {
            base.OnAttached();

            // Registration uses the token's value at attach time, so MessageToken must be set
            // before the behavior attaches; changing it later does not re-register.
            messenger.Register<DialogMessage>(this, MessageToken, ShowMessageBox);
        }

        private void ShowMessageBox(DialogMessage dm)
        {
            string messageBoxText = Text;

            // A null or empty Content falls back to the bound Text.
            if (!String.IsNullOrEmpty(dm.Content))
                messageBoxText = dm.Content;

            var result = Microsoft.Windows.Controls.MessageBox.Show(messageBoxText, Caption, MessageBoxButtons, MessageBoxImage);

            // The result goes back to the sender, such as HistoryViewModel's delete confirmation,
            // which acts only on Yes.
            dm.Callback.Invoke(result);
        }
    }
}
