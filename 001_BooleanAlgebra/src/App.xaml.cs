using BooleanAlgebra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The saved theme and colours are in place before the first page reads them.
            ThemeService.Initialize();

            MainPage = new MainPage();
        }
    }
}
