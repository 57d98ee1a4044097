/*
 * Builds a fixed 16-row, 5-column truth table for up to four inputs and one output. It shows only
 * the rightmost input columns and the top rows for the current variable count by shrinking the
 * unused columns and rows to zero size. Each toolbar handler acts only when the icon type it is
 * given matches IconType. Edit turns on tap toggling of output cells, ResumeSave sends the visible
 * outputs to CoreService and raises VersionUpdated, and Cancel reloads the table from
 * CoreService.BooleanCore. Output cells are found by position at child index 5*row+4 of the items
 * grid, so that grid's children must stay in the order they were added.
 */
using System;
using System.Threading.Tasks;

using BooleanAlgebra.Core;
using BooleanAlgebra.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TruthTable : ContentView
    {
        /// <summary>
        /// Compared against the icon type passed to each handler; when the two differ, the call is
        /// ignored.
        /// </summary>
        public IconTypes IconType { get; set; } = IconTypes.TRUTHTABLE;

        /// <summary>
        /// Raised with the version number that CoreService returns after an edit is saved.
        /// </summary>
        public event Action<int> VersionUpdated;
        /// <summary>
        /// Raised by UpdateSize with the new count, and only when the count actually changes.
        /// </summary>
        public event Action<int> VariableChanged;

        /// <summary>
        /// Starts at 4 because the default layout shows all four input columns and all 16 rows;
        /// UpdateSize relies on this value matching what is visible.
        /// </summary>
        int _variablesCount = 4;
        /// <summary>
        /// Gates tap toggling: set by EditClicked and cleared by ResumeSave and CancelClicked.
        /// </summary>
        bool _isEditModeOn = false;
        Grid _headerGrid;
        Grid _itemsGrid;

        public TruthTable()
        {
            InitializeComponent();

            CreateDefaultUI();
        }

        void CreateDefaultUI()
        {
            // Create Header
            _headerGrid = new Grid { ColumnSpacing = 1 };

            // Five columns: the four inputs A to D, then the output column headed "?".
            for (var i = 0; i < 5; i++)
            {
                _headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = UIService.SIZE });
            }

            Grid.SetRow(_headerGrid, 0);

            for (var i = 0; i < 5; i++)
            {
                var label = new Label
                {
                    Text            = i == 4 ? "?" : ((char)('A' + i)).ToString(),
                    FontAttributes  = i == 4 ? FontAttributes.Bold | FontAttributes.Italic : FontAttributes.None,
                    VerticalTextAlignment   = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor         = UIService.GRIDCOLOR,
                    TextColor               = Color.White,
                    Style                   = Xamarin.Forms.Application.Current.Resources["BoolFontLabelStyle"] as Style,
                };

                Grid.SetColumn(label, i);
                _headerGrid.Children.Add(label);
            }

            RootGrid.Children.Add(_headerGrid);

            // Create items
            var scrollView = new ScrollView { HorizontalScrollBarVisibility = ScrollBarVisibility.Never };
            Grid.SetRow(scrollView, 1);

            _itemsGrid = new Grid { ColumnSpacing = 1, RowSpacing = 1 };

            for (var col = 0; col < 5; col++)
            {
                _itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = UIService.SIZE });
            }

            for (var row = 0; row < 16; row++)
            {
                _itemsGrid.RowDefinitions.Add(new RowDefinition() { Height = UIService.SIZE });
            }

            for (var row = 0; row < 16; row++)
            {
                // Writes the row index as four binary digits, most significant first; row 5 gives
                // 0101, so A=0, B=1, C=0, D=1.
                var boolString = Convert.ToString(row, 2).PadLeft(4, '0');

                for (var col = 0; col < 5; col++)
                {
                    var label = new Label
                    {
                        Text                    = col == 4 ? "0" : boolString[col].ToString(),
                        VerticalTextAlignment   = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        BackgroundColor         = col == 4 ? Color.FromRgb(250, 250, 250) : Color.White,
                        TextColor               = UIService.GRIDCOLOR,
                    };

                    // Only output cells get a tap handler; the input cells cannot be changed.
                    if (col == 4)
                    {
                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
                        label.GestureRecognizers.Add(tapGestureRecognizer);
                    }

                    Grid.SetColumn(label, col);
                    Grid.SetRow(label, row);

                    // Labels are added row by row, five per row, and the 5*i+4 lookups elsewhere
                    // depend on that order.
                    _itemsGrid.Children.Add(label);
                }
            }

            scrollView.Content = _itemsGrid;

            RootGrid.Children.Add(scrollView);
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Taps outside edit mode do nothing.
            if (_isEditModeOn && sender is Label label)
            {
                label.Text = label.Text == "1" ? "0" : "1";
                label.TextColor = Color.White;
                label.BackgroundColor = label.Text == "1" ? UIService.EDITONECOLOR : UIService.EDITZEROCOLOR;
            }
        }

        public void SaveClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            // Only shows an ad; reading and storing the edited values happens in ResumeSave.
            AdService.ShowAd(iconType);
        }

        public async Task ResumeSave(IconTypes iconType)
        {
            if (iconType != IconType) return;

            // Edit mode is cleared before ChangeFBackground runs, so the cells return to their
            // read-only colours.
            _isEditModeOn = false;

            await ChangeFBackground();

            // Holds one entry per visible row, 2^count in all (8 for three variables), matching
            // the top rows that UpdateSize leaves visible.
            var array = new int[1 << _variablesCount];

            Label label = null;
            for (int i = 0; i < array.Length; i++)
            {
                label = _itemsGrid.Children[5 * i + 4] as Label;
                // A missing or non-label child counts as 0.
                array[i] = label?.Text == "1" ? 1 : 0;
            }

            // Passes the first count letters of DEFAULT_VARIABLES as the variable names, the same
            // prefix that ResetVariables writes into the header.
            var version = CoreService.UpdateFromTruthTable(array, CoreService.DEFAULT_VARIABLES.Substring(0, _variablesCount));
            VersionUpdated?.Invoke(version);

            // Show "Updated" Toast 
            UIService.InvokeShowToast(ToastMessage.CoreUpdated);
        }

        public async Task CancelClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            _isEditModeOn = false;

            await ChangeFBackground();

            // Reloads from CoreService.BooleanCore, discarding any cells toggled during editing.
            Update(null);
        }
        
        public async Task EditClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            _isEditModeOn = true;

            await ChangeFBackground();
        }

        public void PlusClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            // 4 variables가 최대
            if (_variablesCount <= 3)
            {
                // Adding a variable reveals one more column on the left and doubles the number of
                // visible rows.
                UpdateSize(_variablesCount + 1);

                ResetVariables();
            }
            else
            {
                // Increase 4 variables Toast
                UIService.InvokeShowToast(ToastMessage.FourVariablesOnly);
            }
        }

        public void MinusClicked(IconTypes iconType)
        {
            if (iconType != IconType) return;

            // 2 variables가 최소
            if (_variablesCount >= 3)
            {
                // Removing a variable hides the leftmost visible column and the lower half of the
                // visible rows.
                UpdateSize(_variablesCount - 1);

                ResetVariables();
            }
            else
            {
                // Decrease 2 variables Toast
                UIService.InvokeShowToast(ToastMessage.TwoVariablesOnly);
            }
        }

        public void Update(BooleanForms booleanForms = null)
        {
            // A null argument falls back to the current core expression.
            var count = (booleanForms ?? CoreService.BooleanCore).VariableCount;
            UpdateSize(count);

            // Left-padding to four characters aligns the names with the rightmost columns; with
            // three names, the hidden first header gets a space.
            var booleanString = (booleanForms ?? CoreService.BooleanCore).VariableNames.PadLeft(4);
            for (int i = 0; i < 4; i++)
            {
                var label = _headerGrid.Children[i] as Label;
                label.Text = booleanString[i].ToString();
            }

            // Update Grid
            var truthTable = (booleanForms ?? CoreService.BooleanCore).TruthTable;
            // Only the first truthTable.Length output cells are written; any cells past that keep
            // their previous text.
            for (int i = 0; i < truthTable.Length; i++)
            {
                var label = _itemsGrid.Children[5 * i + 4] as Label;
                label.Text = truthTable[i].ToString();
                // Ones are drawn in black and zeros in the grid colour, so set values stand out.
                label.TextColor = truthTable[i] == 1 ? Color.Black : UIService.GRIDCOLOR;
            }
        }

        void UpdateSize(int variablesCount)
        {
            // Acts only on the range between the old and new counts: shrinking sets those sizes to
            // 0, and growing restores them to UIService.SIZE.
            var isSmall = _variablesCount > variablesCount;

            var min = isSmall ? variablesCount : _variablesCount;
            var max = isSmall ? _variablesCount : variablesCount;

            var diff = max - min;
            var length = isSmall ? 0 : UIService.SIZE;

            // If the count is unchanged, nothing is resized and no event is raised.
            if (diff > 0)
            {
                // Input columns are right-aligned, so the affected columns are indices 4-max
                // through 3-min; going from 4 to 3 hides column 0 (A) and rows 8 to 15.
                for (var i = 4 - max; i < 4 - min; i++)
                {
                    _headerGrid.ColumnDefinitions[i].Width = length;
                    _itemsGrid.ColumnDefinitions[i].Width = length;
                }

                // Affects rows 2^min through 2^max-1; going from 2 to 4 restores rows 4 to 15
                // together with columns 0 and 1.
                for (var i = 1 << min; i < 1 << max; i++)
                {
                    _itemsGrid.RowDefinitions[i].Height = length;
                }

                _variablesCount = variablesCount;

                VariableChanged?.Invoke(variablesCount);
            }
        }

        void ResetVariables()
        {
            // Writes the default letters into the visible headers in order; for three variables,
            // headers 1 to 3 receive DEFAULT_VARIABLES[0] to [2].
            for (int i = (4 - _variablesCount); i < 4; i++)
            {
                var label = _headerGrid.Children[i] as Label;
                label.Text = CoreService.DEFAULT_VARIABLES[i - 4 + _variablesCount].ToString();
            }
        }

        async Task ChangeFBackground()
        {
            // Walks all 16 rows, including the hidden ones.
            for (int i = 0; i < 16; i++)
            {
                var label = _itemsGrid.Children[5 * i + 4] as Label;

                if (_isEditModeOn)
                {
                    label.TextColor = Color.White;
                    label.BackgroundColor = label.Text == "1" ? UIService.EDITONECOLOR : UIService.EDITZEROCOLOR;
                    // Each pulse is awaited, so the cells animate one after another; 16 cells at
                    // 50 ms each take about 0.8 s before the caller continues.
                    await label.ScaleTo(1.25, 25);
                    await label.ScaleTo(1, 25);
                }
                else
                {
                    // Outside edit mode, each output cell returns to grid-colour text on the light
                    // background.
                    label.TextColor = UIService.GRIDCOLOR;
                    label.BackgroundColor = Color.FromRgb(250, 250, 250);
                }
            }
        }
    }
}
