/*
 * A help view that binds to itself and hands tapped link strings to the platform launcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentView, IPage
    {
        public bool Editable { get; set; }
        public bool CanMaximized { get; set; }
        /// <summary>
        /// Each read builds a new Command whose parameter is the tapped URL string.
        /// </summary>
        public ICommand TapCommand => new Command<string>(async (string url) =>
        {
            await Launcher.OpenAsync(url);
        });
        public Controls.IconTypes IconType { get; set; } = Controls.IconTypes.HELP;
        public HelpPage()
        {
            InitializeComponent();
            // Lets the XAML bind directly to TapCommand, IconType and the flags.
            BindingContext = this;
        }

        public Task Load()
        {
            // Nothing to load, so callers awaiting this finish at once.
            return Task.CompletedTask;
        }
    }
}
