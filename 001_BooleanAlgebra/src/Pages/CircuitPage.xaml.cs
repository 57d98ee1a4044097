/*
 * Shows the reduced expressions from CoreService in a picker and switches the board between a
 * normal and a maximized layout. Load refreshes the picker only when CoreService.Version differs
 * from the cached _version, then waits one second and raises a toast either way. The constructor
 * subscribes to UIService's maximize and back events, so a back click for this page's icon while
 * maximized restores the normal layout.
 */
using System.Linq;

using BooleanAlgebra.Controls;
using BooleanAlgebra.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircuitPage : ContentView, IPage
    {
        public bool Editable { get; set; }
        public IconTypes IconType { get; set; } = IconTypes.CIRCUIT;
        public bool CanMaximized { get; set; } = true;

        /// <summary>
        /// Last CoreService.Version shown; it starts at 0, so the first Load refreshes unless the
        /// version is also 0.
        /// </summary>
        private int _version;

        public CircuitPage()
        {
            InitializeComponent();
            UIService.MaximizeClicked += UIService_MaximizeClicked;
            UIService.BackClicked += UIService_BackClicked;
        }

        public async System.Threading.Tasks.Task Load()
        {
            if (_version != CoreService.Version)
            {
                _version = CoreService.Version;
                UpdateFromCoreService();

                VariableCount.Text = string.Format("({0})", CoreService.BooleanCore.VariableCount);
            }

            await System.Threading.Tasks.Task.Delay(1000);
            UIService.InvokeShowToast(ToastMessage.CircuitLoad);
        }

        private void UpdateFromCoreService()
        {
            // With no results, ItemsSource is set to null rather than an empty sequence, and the
            // null-conditional below makes SelectedItem null too.
            var solutions = CoreService.Results.Count() > 0 ? CoreService.Results.Select(x => x.ReducedExpression) : null;
            this.SolutionPicker.ItemsSource = solutions;
            SolutionPicker.SelectedItem = solutions?.FirstOrDefault();
        }
        
        private void Restore_Clicked(SimpleButton sender)
        {
            Restore();
        }

        void Restore()
        {
            BoardControl.HorizontalOptions = LayoutOptions.Center;
            BoardControl.VerticalOptions = LayoutOptions.Center;
            RootPanel.Margin = new Thickness(10);
            GoFull.IsVisible = false;
            ShowMinimize.IsVisible = false;
            // Undoes the maximized placement, moving the board from row 0 spanning two rows back
            // to row 1 alone.
            Grid.SetRow(BoardControl, 1);
            Grid.SetRowSpan(BoardControl, 1);

            UIService.InvokeHeaderStateChanged(true);
        }

        void UIService_MaximizeClicked()
        {
            BoardControl.HorizontalOptions = LayoutOptions.FillAndExpand;
            BoardControl.VerticalOptions = LayoutOptions.FillAndExpand;
            RootPanel.Margin = new Thickness(0);
            GoFull.IsVisible = true;
            ShowMinimize.IsVisible = true;
            Grid.SetRow(BoardControl, 0);
            Grid.SetRowSpan(BoardControl, 2);

            UIService.InvokeHeaderStateChanged(false);
        }

        private void UIService_BackClicked(IconTypes iconType)
        {
            // ShowMinimize is visible only after a maximize, so only a maximized board on this
            // page's icon type is restored.
            if (iconType == IconType && this.ShowMinimize.IsVisible)
            {
                Restore();
            }
        }
    }
}
