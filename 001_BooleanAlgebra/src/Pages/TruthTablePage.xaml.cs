using System.Threading.Tasks;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TruthTablePage : ContentView, IPage
    {
        private int _version;

        public bool CanMaximized { get; set; }
        public IconTypes IconType { get; set; } = IconTypes.TRUTHTABLE;
        public bool Editable { get; set; } = true;

        public TruthTablePage()
        {
            InitializeComponent();
            // The table acts on the header's commands and on the end of an ad, as the K-map does.
            AdService.Resume += AdService_Resume;
            UIService.EditClicked += UIService_EditClicked;
            UIService.SaveClicked += UIService_SaveClicked;
            UIService.CancelClicked += UIService_CancelClicked;
            UIService.PlusClicked += UIService_PlusClicked;
            UIService.MinusClicked += UIService_MinusClicked;
        }

        async void AdService_Resume(IconTypes iconType) => await TruthTable.ResumeSave(iconType);

        async void UIService_EditClicked(IconTypes iconType) => await TruthTable.EditClicked(iconType);

        void UIService_SaveClicked(IconTypes iconType) => TruthTable.SaveClicked(iconType);

        async void UIService_CancelClicked(IconTypes iconType) => await TruthTable.CancelClicked(iconType);

        void UIService_PlusClicked(IconTypes iconType) => TruthTable.PlusClicked(iconType);

        void UIService_MinusClicked(IconTypes iconType) => TruthTable.MinusClicked(iconType);

        public Task Load()
        {
            // Redraws only when the shared function has changed since this page last showed it.
            if (_version != CoreService.Version)
            {
                _version = CoreService.Version;
                TruthTable.Update();

                VariableCount.Text = $"({CoreService.BooleanCore.VariableCount})";
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The table reports the version its own save produced, so the next Load keeps what it
        /// shows.
        /// </summary>
        private void TruthTable_VersionUpdated(int version)
        {
            _version = version;

            VariableCount.Text = $"({CoreService.BooleanCore.VariableCount})";
        }

        void TruthTable_VariableChanged(int count) => VariableCount.Text = $"({count})";
    }
}
