/*
 * Shows a Karnaugh map of two to four variables as a 5x5 grid of labels: the top row and left
 * column hold headers, and the other 16 labels hold cell values, with unused rows and columns
 * collapsed to zero size. Update loads headers and values from CoreService or from passed objects.
 * In edit mode taps toggle cells, and ResumeSave reads them back in row-major order and pushes
 * them to CoreService.UpdateFromKMap. _variablesCount picks the row of _indices that maps
 * row-major cell numbers to grid children, so every read or repaint of cells depends on it
 * matching the visible layout. ResultBox_ResultSelected paints chosen results by blending colours
 * per cell.
 */
using BooleanAlgebra.Services;
using BooleanAlgebra.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BooleanAlgebra.Core;
using BooleanAlgebra.Core.KarnaughMap;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KMap : ContentView
    {
        public event Action<int> VersionUpdated;
        public event Action<int> VariableChanged;
        /// <summary>
        /// Each command method below returns at once unless the icon type passed to it equals this
        /// value.
        /// </summary>
        public IconTypes IconType { get; set; } = IconTypes.KMAP;
        public bool CanMaximized { get; set; }
        public bool Editable { get; set; } = true;

        /// <summary>
        /// When true, taps toggle cells and ChangeFBackground paints the edit colours.
        /// </summary>
        private bool _isEditModeOn = false;
        /// <summary>
        /// Starts at 4 to match the fully sized grid that CreateDefaultUI builds.
        /// </summary>
        private int _variablesCount = 4;

        // for multiple colors
        private const uint DURATION = 250;
        /// <summary>
        /// Weight of the newer colour in each MixColor blend; the colour built so far keeps 0.7.
        /// </summary>
        private const double ALPHA = 0.3;
        /// <summary>
        /// Keyed by row-major cell number (an index into the current _indices row); each list
        /// starts with White, followed by the colours of every selected result that covers that
        /// cell.
        /// </summary>
        private Dictionary<int, List<Color>> _backgroundMix = new Dictionary<int, List<Color>>();

        /// <summary>
        /// Child indices of the data labels in row-major map order, one row per variable count from
        /// 2 to 4. CreateDefaultUI skips the corner, so child k sits at grid position k+1; for
        /// example child 7 is position 8, which is row 1, column 3.
        /// </summary>
        private int[][] _indices = new int[][]
        {
            new int[] { 07, 08, 12, 13 },                                                       // 2
            new int[] { 05, 06, 07, 08, 10, 11, 12, 13 },                                       // 3
            new int[] { 05, 06, 07, 08, 10, 11, 12, 13, 15, 16, 17, 18, 20, 21, 22, 23}        // 4
        };

        public KMap()
        {
            // The grid labels must exist before any other method indexes RootGrid.Children.
            InitializeComponent();

            // generated default UI
            CreateDefaultUI();
        }

        private void CreateDefaultUI()
        {
            // headers[0] fills the left column and headers[1] fills the top row, both split on
            // commas.
            var headers = Helper.GetKMapVariableHeader(CoreService.DEFAULT_VARIABLES);
            var variableNames = headers[0].Split(',');
            var kmapIndexes = headers[1].Split(',');

            int r = 0, c = 0;
            // Walks the 25 positions of the 5x5 grid; for example i = 13 gives row 2, column 3.
            for (int i = 0; i < 25; i++)
            {
                r = i / 5; c = i % 5;

                // The corner cell gets no label, which shifts every later child index down by one.
                if (r == 0 && c == 0) continue;

                var border = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(border, r); Grid.SetColumn(border, c);

                if (r == 0)
                {
                    border.Text = kmapIndexes[c - 1];
                    border.BackgroundColor = UIService.GRIDCOLOR;
                    border.TextColor = Color.White;
                }
                else if (c == 0)
                {
                    border.Text = variableNames[r - 1];
                    border.BackgroundColor = UIService.GRIDCOLOR;
                    border.TextColor = Color.White;
                }
                else
                {
                    border.Text = "0";
                    border.BackgroundColor = Color.FromRgb(250, 250, 250);
                    border.TextColor = UIService.GRIDCOLOR;

                    // Only the 16 data labels get a tap handler; header labels never react.
                    var gr = new TapGestureRecognizer();
                    gr.Tapped += TapGestureRecognizer_Tapped;
                    border.GestureRecognizers.Add(gr);
                }
                RootGrid.Children.Add(border);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Taps outside edit mode leave the cell unchanged.
            if (!_isEditModeOn) return;
            if (sender is Label l)
            {
                // currently supports two values 0 and 1
                l.Text = l.Text == "1" ? "0" : "1";

                l.TextColor = Color.White;
                l.BackgroundColor = l.Text == "1" ? UIService.EDITONECOLOR : UIService.EDITZEROCOLOR;
            }
        }

        public void SaveClicked(IconTypes iconType)
        {
            // The ad is all this does; saving continues in ResumeSave.
            if (iconType != IconType) return;
            // ads
            AdService.ShowAd(iconType);
        }

        public async Task ResumeSave(IconTypes iconType)
        {
            if (iconType != IconType) return;

            RootGrid.VerticalOptions = LayoutOptions.Start;
            // The flag must be cleared before ChangeFBackground, which reads it to pick view
            // colours instead of edit colours.
            _isEditModeOn = false;
            await ChangeFBackground();

            // One entry per minterm: 2 variables give 4 cells and 4 give 16, read through the
            // matching _indices row.
            int[] kmaps = new int[1 << _variablesCount];
            Label l;
            for (int i = 0; i < kmaps.Length; i++)
            {
                l = RootGrid.Children[_indices[_variablesCount - 2][i]] as Label;
                // An empty or null text counts as 0.
                kmaps[i] = l?.Text == "1" ? 1 : 0;
            }

            // Variable names are the first _variablesCount letters of DEFAULT_VARIABLES.
            int version = CoreService.UpdateFromKMap(kmaps, CoreService.DEFAULT_VARIABLES.Substring(0, _variablesCount));
            VersionUpdated?.Invoke(version);

            resultBox.Update();
            resultBox.IsVisible = true;
            // Old result highlights no longer apply after the core changes.
            _backgroundMix.Clear();

            UIService.InvokeShowToast(ToastMessage.CoreUpdated);
            // A null Results leaves the comparison false, so the message is cleared.
            resultMessage.Text = CoreService.Results?.Count() > 2 ? "* showing top 3 results." : "";
        }

        public async Task CancelClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            RootGrid.VerticalOptions = LayoutOptions.Start;
            _isEditModeOn = false;
            await ChangeFBackground();

            // Reloads headers and cells from CoreService, discarding any toggles made while
            // editing.
            await Update();
            resultBox.IsVisible = true;
        }

        public async Task EditClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            resultBox.IsVisible = false;
            RootGrid.VerticalOptions = LayoutOptions.Center;
            _isEditModeOn = true;
            // Pops each data label in turn, awaiting each one, so the animation runs cell by cell.
            await ChangeFBackground();
        }

        public void PlusClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            // Allows growth only up to 4 variables.
            if (_variablesCount <= 3)
            {
                UpdateSize(_variablesCount + 1);
                // Rewrites the headers only; the cell texts stay as they were.
                ResetVariables();
            }
            else
            {
                UIService.InvokeShowToast(ToastMessage.FourVariablesOnly);
            }
        }

        public void MinusClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            // Allows shrinking only down to 2 variables.
            if (_variablesCount >= 3)
            {
                UpdateSize(_variablesCount - 1);
                ResetVariables();
            }
            else
            {
                UIService.InvokeShowToast(ToastMessage.TwoVariablesOnly);
            }
        }

        /// <summary>
        /// Adds or removes one result's colour on the cells listed in rectangles (row-major cell
        /// numbers), animating each change and awaiting it together with the passed task.
        /// </summary>
        private async void ResultBox_ResultSelected(Color color, int[] rectangles, bool isOff, Task task)
        {
            var kIndices = _indices[_variablesCount - 2];

            List<Task> tasks = new List<Task>() { task };

            // First repaints every cell that already has a blend, so earlier highlights show their
            // mixed colour before the new ones animate.
            foreach (var key in _backgroundMix.Keys)
            {
                var cell = RootGrid.Children[kIndices[key]] as Label;
                tasks.Add(cell.ColorTo(cell.BackgroundColor, MixColor(_backgroundMix[key]), c => cell.BackgroundColor = c, DURATION));

                cell.TextColor = Color.White;
            }

            foreach (var r in rectangles)
            {
                #region Multiple Colors Algorithm

                // Removing drops one occurrence of the colour; adding to a new cell seeds the list
                // with White so the blend has a base.
                if (isOff) _backgroundMix[r].Remove(color);
                else if (_backgroundMix.ContainsKey(r)) _backgroundMix[r].Add(color);
                else _backgroundMix.Add(r, new List<Color>() { Color.White, color });  // white is the background color

                // when remove last item (white)
                if (_backgroundMix[r].Count == 1) _backgroundMix.Remove(r);
                #endregion

                var cell = RootGrid.Children[kIndices[r]] as Label;            // get consistent indices
                // Turning off animates to the remaining blend, or to White when nothing is left;
                // turning on animates to the plain new colour, and only the next call repaints it
                // as a blend.
                tasks.Add(cell.ColorTo(cell.BackgroundColor, isOff ? _backgroundMix.ContainsKey(r) ? MixColor(_backgroundMix[r]) : Color.White : color, c => cell.BackgroundColor = c, DURATION));

                // Black text only on cells that are left without any highlight.
                cell.TextColor = (isOff && !_backgroundMix.ContainsKey(r)) ? Color.Black : Color.White;
            }
            await Task.WhenAll(tasks);
        }

        #region Public API

        /// <summary>
        /// Called right after calling 'CreateKMap' method in CoreService. 
        /// If booleanForms and kMap are null, it will be set to 'CoreService.BooleanCore' and 'CoreService.KMap' respectively.
        /// </summary>
        public async Task Update(BooleanForms booleanForms = null, BooleanAlgebra.Core.KarnaughMap.KMap kMap = null, KResultCollection kResults = null)
        {
            var variablesCount = (booleanForms ?? CoreService.BooleanCore).VariableCount;

            // Also sets _variablesCount when the count changes, so the _indices row picked below
            // matches the new layout.
            UpdateSize(variablesCount);

            string[] headers = Helper.GetKMapVariableHeader((kMap ?? CoreService.KMap).VariableNames);
            // Padding with commas adds empty entries: this one pads on the right, so the
            // left-column headers fill from the top, while vnames pads on the left so top-row
            // headers land in the rightmost columns, the ones still visible for fewer variables.
            string[] indexes = headers[0].PadRight(CoreService.DEFAULT_VARIABLES.Length + 1, ',').Split(',');        // 4 here, but can be dynamic in the future
            string[] vnames = headers[1].PadLeft(CoreService.DEFAULT_VARIABLES.Length + 1, ',').Split(',');

            // Children 0 to 3 are the top-row headers and children 4, 9, 14 and 19 are the
            // left-column headers.
            for (int i = 0; i < 4; i++)
            {
                var cell1 = RootGrid.Children[i] as Label;
                cell1.Text = vnames[i];
                cell1.Style = (Style)Application.Current.Resources["BoolFontLabelStyle"];

                var cell2 = RootGrid.Children[4 + i * 5] as Label;
                cell2.Text = indexes[i];
                cell2.Style = (Style)Application.Current.Resources["BoolFontLabelStyle"];
            }

            var kIndices = _indices[_variablesCount - 2];
            // KMapRowMajor is read in the same row-major order as _indices.
            for (int i = 0; i < kIndices.Length; i++)
                (RootGrid.Children[kIndices[i]] as Label).Text = (kMap ?? CoreService.KMap).KMapRowMajor[i].ToString();

            await ChangeFBackground();

            _variablesCount = variablesCount;
            resultBox.Update(kResults);

            resultBox.IsVisible = true;
            _backgroundMix.Clear();
            // A null Results leaves the comparison false, so the message is cleared.
            resultMessage.Text = CoreService.Results?.Count() > 2 ? "* showing top 3 results." : "";
        }
        #endregion

        private void UpdateSize(int variablesCount)
        {
            // diff is the size of the change in either direction, so nothing happens when the
            // count stays the same; for example going from 4 to 2 gives first = 2 and diff = 2.
            bool reverse = _variablesCount > variablesCount;
            int first = reverse ? variablesCount : _variablesCount;
            int diff = (reverse ? _variablesCount : variablesCount) - first;

            var length = UIService.SIZE;
            if (diff > 0)
            {
                // Two variables hide columns 1 and 2 and rows 3 and 4, three hide rows 3 and 4,
                // and four show all, matching the cells listed in _indices.
                if (variablesCount == 2)
                {
                    RootGrid.ColumnDefinitions[1].Width = 0;
                    RootGrid.ColumnDefinitions[2].Width = 0;
                    RootGrid.RowDefinitions[3].Height = 0;
                    RootGrid.RowDefinitions[4].Height = 0;
                }
                else if (variablesCount == 3)
                {
                    RootGrid.ColumnDefinitions[1].Width = length;
                    RootGrid.ColumnDefinitions[2].Width = length;
                    RootGrid.RowDefinitions[3].Height = 0;
                    RootGrid.RowDefinitions[4].Height = 0;
                }
                else
                {
                    RootGrid.ColumnDefinitions[1].Width = length;
                    RootGrid.ColumnDefinitions[2].Width = length;
                    RootGrid.RowDefinitions[3].Height = length;
                    RootGrid.RowDefinitions[4].Height = length;
                }

                _variablesCount = variablesCount;
                // Raised only when the count actually changed.
                VariableChanged?.Invoke(variablesCount);       // update result boxes ui
            }
        }

        private void ResetVariables()
        {
            // Header names come from the first _variablesCount letters of DEFAULT_VARIABLES,
            // padded as in Update.
            string[] headers = Helper.GetKMapVariableHeader(CoreService.DEFAULT_VARIABLES.Substring(0, _variablesCount));
            string[] indexes = headers[0].PadRight(CoreService.DEFAULT_VARIABLES.Length + 1, ',').Split(',');        // 4 here, but can be dynamic in the future
            string[] vnames = headers[1].PadLeft(CoreService.DEFAULT_VARIABLES.Length + 1, ',').Split(',');

            for (int i = 0; i < 4; i++)
            {
                var cell1 = RootGrid.Children[i] as Label;
                cell1.Text = vnames[i];

                var cell2 = RootGrid.Children[4 + i * 5] as Label;
                cell2.Text = indexes[i];
            }
        }

        private async Task ChangeFBackground()
        {
            Label label;
            // Covers all 16 data labels, hidden ones included; children 9, 14 and 19 are
            // left-column headers and are skipped, as is index 24.
            for (int i = 5; i < 25; i++)
            {
                if ((i + 1) % 5 == 0) continue;

                label = RootGrid.Children[i] as Label;
                if (_isEditModeOn)
                {
                    label.TextColor = Color.White;
                    label.BackgroundColor = label.Text == "1" ? UIService.EDITONECOLOR : UIService.EDITZEROCOLOR;

                    // Scales up and back in 25 ms steps as visual feedback for entering edit mode.
                    await label.ScaleTo(1.25, 25);
                    await label.ScaleTo(1, 25);
                }
                else
                {
                    label.TextColor = label.Text == "1" ? Color.Black : UIService.GRIDCOLOR;
                    label.BackgroundColor = Color.FromRgb(250, 250, 250);
                }
            }
        }

        private Color MixColor(List<Color> colors)
        {
            Func<double, double, double> addColor = (f, b) => { return ALPHA * f + b * (1 - ALPHA); };     // mix colors function
            // Aggregate seeds with the first colour (White) and blends each later one over the
            // result, so later colours weigh more. For example White then red gives R = 0.3·1 +
            // 0.7·1 = 1, G = 0.3·0 + 0.7·1 = 0.7, B = 0.7, a pale red.
            return colors.Aggregate((n, c) => Color.FromRgb(
                addColor(c.R, n.R),
                addColor(c.G, n.G),
                addColor(c.B, n.B)));
        }
    }
}
