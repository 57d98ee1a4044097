/*
 * Hosts a Karnaugh-map control and forwards toolbar and ad-resume events to it, passing each
 * event's icon type through unchanged. Load redraws the map only when the shared core version
 * differs from the last one this page recorded. The variable-count label is updated from Load and
 * from the control's own callbacks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KMapPage : ContentView, IPage
    {
        /// <summary>
        /// Last core version this page displayed; it starts at 0, so the first Load refreshes
        /// unless CoreService.Version is also 0.
        /// </summary>
        private int _version;
        private const double ALPHA = .3;

        public bool CanMaximized { get; set; }
        public IconTypes IconType { get; set; } = IconTypes.KMAP;
        public bool Editable { get; set; } = true;

        Dictionary<int, List<Color>> _backgroundMix = new Dictionary<int, List<Color>>();

        int[][] _indices = new[] {
            new[] { 7, 8, 12, 13 },
            new[] { 5, 6, 7, 8, 10, 11, 12, 13 },
            new[] { 5, 6, 7, 8, 10, 11, 12, 13, 15, 16, 17, 18, 20, 21, 22, 23 } };

        public KMapPage()
        {
            InitializeComponent();
            AdService.Resume += AdService_Resume;
            UIService.EditClicked += UIService_EditClicked;
            UIService.SaveClicked += UIService_SaveClicked;
            UIService.CancelClicked += UIService_CancelClicked;
            UIService.PlusClicked += UIService_PlusClicked;
            UIService.MinusClicked += UIService_MinusClicked;
        }

        async void AdService_Resume(IconTypes iconType) => await KMap.ResumeSave(iconType);

        async void UIService_EditClicked(IconTypes iconType) => await KMap.EditClicked(iconType);

        void UIService_SaveClicked(IconTypes iconType) => KMap.SaveClicked(iconType);

        async void UIService_CancelClicked(IconTypes iconType) => await KMap.CancelClicked(iconType);

        void UIService_PlusClicked(IconTypes iconType) => KMap.PlusClicked(iconType);

        void UIService_MinusClicked(IconTypes iconType) => KMap.MinusClicked(iconType);

        public async Task Load()
        {
            if (_version != CoreService.Version)
            {
                // The version is stored before the await, so a second Load that runs during the
                // update sees no change and does not start another refresh.
                _version = CoreService.Version;
                await KMap.Update(null, null, null);

                VariableCount.Text = $"({CoreService.BooleanCore.VariableCount})";
            }
        }

        private void KMap_VersionUpdated(int version)
        {
            // Adopting the reported version makes the next Load skip its refresh while that
            // version stays current.
            _version = version;

            VariableCount.Text = $"({CoreService.BooleanCore.VariableCount})";
        }

        /// <summary>
        /// The label shows the count in parentheses, so 3 gives "(3)".
        /// </summary>
        void KMap_VariableChanged(int count) => VariableCount.Text = $"({count})";
    }
}
