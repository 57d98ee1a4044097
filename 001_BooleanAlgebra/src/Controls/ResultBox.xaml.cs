/*
 * Builds a panel showing up to three Karnaugh-map results, each as a row with a "?" button, an "="
 * label and a wrapping list of coloured term buttons joined by "+". Clicking a term button swaps
 * its text and background colours, records its pressed flag in _fState and raises ResultSelected.
 * Clicking a row's "?" button either presses all unpressed terms one per second or releases all
 * pressed ones. The indices stored in each button's CommandParameter point into _fState, so they
 * only hold for the buttons from the latest Update.
 */
using BooleanAlgebra.Core.KarnaughMap;
using BooleanAlgebra.Extensions;
using BooleanAlgebra.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultBox : ContentView
    {
        /// <summary>
        /// Set at the start and end of each "?" run; a running select-all loop stops once a clear
        /// run sets it true during its delay.
        /// </summary>
        private bool _clearCalled;
        /// <summary>
        /// Arguments are the term's colour, its int array, true when the term is being released
        /// rather than pressed, and the colour animation task.
        /// </summary>
        public event Action<Color, int[], bool, Task> ResultSelected;
        /// <summary>
        /// Term colours are taken in order and restart for every row, so a ninth term in one row
        /// reuses the first colour.
        /// </summary>
        private Color[] _colors = new Color[]{
            Color.FromRgb(255, 0, 0),
            Color.FromRgb(0, 128, 0),
            Color.FromRgb(0, 0, 255),
            Color.FromRgb(255, 0, 255),
            Color.FromRgb(255, 140, 0),
            Color.FromRgb(0, 139, 139),
            Color.FromRgb(139, 69, 19),
            Color.FromRgb(128, 0, 128),
        };

        /// <summary>
        /// One entry per drawn row, at the row's stateIndex; pressed[i] belongs to terms[i], and i
        /// is the colour index stored in that button.
        /// </summary>
        private List<(Button button, List<bool> pressed, List<Button> terms)> _fState =
            new List<(Button button, List<bool> pressed, List<Button> terms)>();

        public ResultBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null argument falls back to CoreService.Results.
        /// </summary>
        public void Update(KResultCollection kResults = null)
        {
            // Emptying _fState first keeps its indices equal to the stateIndex values given out
            // below.
            Clear();

            KResultCollection results = kResults ?? CoreService.Results;
            // When the first term of the first result is "0", no click handlers are attached, so
            // every row is display only; an empty collection gives false.
            bool isZero = results.FirstOrDefault()?.Terms.FirstOrDefault().Key == "0";

            int colorIndex = 0;
            int stateIndex = 0;
            int statesDrawn = 0;
            foreach (KResult result in results)
            {
                // The counter rises before the check, so the fourth result ends the method and
                // only three rows are drawn.
                if (++statesDrawn > 3) return;
                Grid grid = new Grid();

                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 36 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                // A colour index of -1 marks this as the row's "?" button; ColorTerm branches on
                // it.
                Button button = new Button
                {
                    Text = "?",
                    TextColor = Color.Black,
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 36,
                    CommandParameter = (stateIndex, -1, new int[] { }),
                    Margin = new Thickness(0, 2, 0, 0),
                    BorderColor = Color.Black,
                    BorderWidth = 0.1,
                    Padding = new Thickness(10, 0, 10, 0),
                    Style = (Style)Application.Current.Resources["BoolFontButtonStyle"],
                };

                if (!isZero)
                    button.Clicked += Term_Clicked;

                grid.Children.Add(button, 0, 0);

                Label label = new Label
                {
                    Text = "=",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 40
                };

                grid.Children.Add(label, 1, 0);

                FlexLayout flexLayout = new FlexLayout
                {
                    Wrap = FlexWrap.Wrap,
                    JustifyContent = FlexJustify.SpaceBetween,
                    AlignItems = FlexAlignItems.Center,
                    AlignContent = FlexAlignContent.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // Added before the term loop so _fState[stateIndex] exists when terms are
                // appended.
                _fState.Add((button, new List<bool>(), new List<Button>()));

                foreach (var term in result.Terms)
                {
                    // Post-increment: the third term gets _colors[2], colorIndex becomes 3, and
                    // colorIndex - 1 = 2 is stored as its position in pressed.
                    Color color = _colors[colorIndex++ % _colors.Length];
                    Button termButton = new Button()
                    {
                        Text = term.Key,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        TextColor = color,
                        BackgroundColor = Color.White,
                        BorderColor = new Color(color.R, color.G, color.B),
                        BorderWidth = 0.1,
                        HeightRequest = 36,
                        CommandParameter = (stateIndex, colorIndex - 1, term.Value),
                        Padding = new Thickness(10, 0, 10, 0),
                        Style = (Style)Application.Current.Resources["BoolFontButtonStyle"],
                    };

                    _fState[stateIndex].terms.Add(termButton);
                    _fState[stateIndex].pressed.Add(false);

                    if (!isZero)
                        termButton.Clicked += Term_Clicked;
                    
                    flexLayout.Children.Add(termButton);

                    // colorIndex now counts the terms placed, so only the last term gets an empty
                    // separator; three terms give "+", "+", "".
                    Label sumLabel = new Label
                    {
                        Text = colorIndex != result.Terms.Count ? "  +  " : "",
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 40
                    };

                    flexLayout.Children.Add(sumLabel);
                }
                grid.Children.Add(flexLayout, 2, 0);

                RootPanel.Children.Add(grid);

                colorIndex = 0;
                stateIndex++;
            }
        }

        private void Clear()
        {
            RootPanel.Children.Clear();
            _fState.Clear();
        }
        /// <summary>
        /// Both term buttons and "?" buttons share this handler.
        /// </summary>
        private void Term_Clicked(object sender, EventArgs e)
        {
            if (!(sender is Button button))
                return;

            ColorTerm(button);
        }

        private async void ColorTerm(Button button)
        {
            // The "?" button carries an empty array and colour index -1.
            var (stateIndex, colorIndex, termArray) = ((int, int, int[]))button.CommandParameter;

            Color previousColor = button.TextColor;           
            
            // Text takes the old background, and ColorTo receives the old background, the old text
            // colour and a setter for BackgroundColor, so the two colours trade places.
            button.TextColor = button.BackgroundColor;

            var colorTask = button.ColorTo(button.BackgroundColor, previousColor, c => button.BackgroundColor = c);
            
            if (colorIndex >= 0)
            {
                // Unpressed terms show coloured text on white, so red text gives true (now
                // pressed), while white text gives false.
                bool newState = previousColor != Color.White;
                _fState[stateIndex].pressed[colorIndex] = newState;

                bool resultState = _fState[stateIndex].pressed.Any(x => x);

                // The "?" button is white on black while any term in the row is pressed, otherwise
                // black on white.
                _fState[stateIndex].button.TextColor = resultState ? Color.White : Color.Black;
                _fState[stateIndex].button.BackgroundColor = resultState ? Color.Black : Color.White;

                // Either branch passes the term's own colour, which has moved to the text when the
                // term is released.
                ResultSelected?.Invoke(!newState ? button.TextColor : previousColor, termArray, !newState, colorTask);

                return;
            }

            // Read after the swap above: a "?" that showed white text (some pressed) now has black
            // text, so this run clears; otherwise it presses.
            var isClear = _fState[stateIndex].button.TextColor == Color.Black;
            _clearCalled = isClear;
            // When clearing, only buttons with a non-white background (pressed) are picked; when
            // pressing, only white ones.
            foreach (Button tButton in _fState[stateIndex].terms.Where(b => isClear ^ b.BackgroundColor == Color.White))
            {                
                if (_clearCalled && !isClear)
                    break;

                var (_, tColorIndex, tTermArray) = ((int, int, int[]))tButton.CommandParameter;
                _fState[stateIndex].pressed[tColorIndex] = !isClear;
                
                Color previousColor2 = tButton.TextColor;

                tButton.TextColor = tButton.BackgroundColor;

                var tColorTask = tButton.ColorTo(tButton.BackgroundColor, previousColor2, c => tButton.BackgroundColor = c);

                ResultSelected?.Invoke(isClear ? tButton.TextColor : previousColor2, tTermArray, isClear, tColorTask);

                // Pressing is spread out at one term per second; clearing runs without waiting.
                if (!isClear)
                    await Task.Delay(1000);
            }
            _clearCalled = isClear;
        }

        private string GetTerm(string term)
        {
            // Each lowercase letter becomes its uppercase form with a prime and other characters
            // stay, joined by spaces, so "aB" gives "A' B".
            return string.Join(" ", term.Select(x => char.IsLower(x) ? $"{(char)(x - 32)}'" : $"{x}"));
        }
    }
}
