/*
 * Avalonia user control that, once loaded, asks its ContactsViewModel data context to load its
 * contents asynchronously.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using CallKlingel.App.ViewModels;

namespace CallKlingel.App.Views
{
    public partial class ContactsView : UserControl
    {
        public ContactsView()
        {
            InitializeComponent();
        }

        protected override async void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            // Loading is skipped when the DataContext is unset or of another type.
            if (DataContext is ContactsViewModel vm)
                await vm.LoadAsync();
        }
    }
}
