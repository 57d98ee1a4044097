/*
 * A reusable tappable view whose code-behind passes clicks on to subscribers and plays a short
 * fade as feedback. Every public property is a thin wrapper that reads and writes a bindable
 * property through GetValue and SetValue, so values set in XAML, styles or bindings all land in
 * the same store. Text and TextColor carry content. The many Is... flags are plain booleans that
 * nothing in this class reads, so any effect they have comes from code elsewhere. A click raises
 * Clicked with the control itself as the argument, then fades the view out and back in.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Button = Xamarin.Forms.Button;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleButton : ContentView
    {
        /// <summary>
        /// Raised with the control itself rather than sender and EventArgs, so one handler can tell
        /// which of several buttons fired. It stays null until something subscribes, which is why
        /// it is invoked with ?..
        /// </summary>
        public event Action<SimpleButton> Clicked;

        /// <summary>
        /// None of these properties has a backing field; GetValue and SetValue use the bindable
        /// property store keyed by the matching ...Property identifier, so bindings and change
        /// notifications work, and each getter's cast needs that identifier to be registered with
        /// the same type.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// These boolean flags are only stored and returned here; setting one runs no code in this
        /// class.
        /// </summary>
        public bool IsMenu
        {
            get => (bool)GetValue(IsMenuProperty);
            set => SetValue(IsMenuProperty, value);
        }

        public bool IsBlue
        {
            get => (bool)GetValue(IsBlueProperty);
            set => SetValue(IsBlueProperty, value);
        }

        public bool IsRoundBlue
        {
            get => (bool)GetValue(IsRoundBlueProperty);
            set => SetValue(IsRoundBlueProperty, value);
        }

        public bool IsGreen
        {
            get => (bool)GetValue(IsGreenProperty);
            set => SetValue(IsGreenProperty, value);
        }

        public bool IsGray
        {
            get => (bool)GetValue(IsGrayProperty);
            set => SetValue(IsGrayProperty, value);
        }

        public bool IsYellow
        {
            get => (bool)GetValue(IsYellowProperty);
            set => SetValue(IsYellowProperty, value);
        }

        public bool IsLightBlue
        {
            get => (bool)GetValue(IsLightBlueProperty);
            set => SetValue(IsLightBlueProperty, value);
        }

        public bool IsBlack
        {
            get => (bool)GetValue(IsBlackProperty);
            set => SetValue(IsBlackProperty, value);
        }

        public bool IsOrange
        {
            get => (bool)GetValue(IsOrangeProperty);
            set => SetValue(IsOrangeProperty, value);
        }

        public bool IsDarkGreen
        {
            get => (bool)GetValue(IsDarkGreenProperty);
            set => SetValue(IsDarkGreenProperty, value);
        }

        public bool IsRed
        {
            get => (bool)GetValue(IsRedProperty);
            set => SetValue(IsRedProperty, value);
        }

        public bool IsBrown
        {
            get => (bool)GetValue(IsBrownProperty);
            set => SetValue(IsBrownProperty, value);
        }

        public bool IsPurple
        {
            get => (bool)GetValue(IsPurpleProperty);
            set => SetValue(IsPurpleProperty, value);
        }

        public bool IsIndianRed
        {
            get => (bool)GetValue(IsIndianRedProperty);
            set => SetValue(IsIndianRedProperty, value);
        }

        public bool IsColor
        {
            get => (bool)GetValue(IsColorProperty);
            set => SetValue(IsColorProperty, value);
        }

        public bool IsTruthTable
        {
            get => (bool)GetValue(IsTruthTableProperty);
            set => SetValue(IsTruthTableProperty, value);
        }

        public bool IsKMap
        {
            get => (bool)GetValue(IsKMapProperty);
            set => SetValue(IsKMapProperty, value);
        }

        public bool IsCircuit
        {
            get => (bool)GetValue(IsCircuitProperty);
            set => SetValue(IsCircuitProperty, value);
        }

        public bool IsCanonical
        {
            get => (bool)GetValue(IsCanonicalProperty);
            set => SetValue(IsCanonicalProperty, value);
        }

        public bool IsAnd
        {
            get => (bool)GetValue(IsAndProperty);
            set => SetValue(IsAndProperty, value);
        }

        public bool IsOr
        {
            get => (bool)GetValue(IsOrProperty);
            set => SetValue(IsOrProperty, value);
        }

        public bool IsNot
        {
            get => (bool)GetValue(IsNotProperty);
            set => SetValue(IsNotProperty, value);
        }

        public bool IsNand
        {
            get => (bool)GetValue(IsNandProperty);
            set => SetValue(IsNandProperty, value);
        }

        public bool IsNor
        {
            get => (bool)GetValue(IsNorProperty);
            set => SetValue(IsNorProperty, value);
        }

        public bool IsXor
        {
            get => (bool)GetValue(IsXorProperty);
            set => SetValue(IsXorProperty, value);
        }

        public bool IsXnor
        {
            get => (bool)GetValue(IsXnorProperty);
            set => SetValue(IsXnorProperty, value);
        }

        public bool IsHelp
        {
            get => (bool)GetValue(IsHelpProperty);
            set => SetValue(IsHelpProperty, value);
        }

        public bool IsRateUs
        {
            get => (bool)GetValue(IsRateUsProperty);
            set => SetValue(IsRateUsProperty, value);
        }

        public bool IsSettings
        {
            get => (bool)GetValue(IsSettingsProperty);
            set => SetValue(IsSettingsProperty, value);
        }

        public bool IsEdit
        {
            get => (bool)GetValue(IsEditProperty);
            set => SetValue(IsEditProperty, value);
        }

        public bool IsSave
        {
            get => (bool)GetValue(IsSaveProperty);
            set => SetValue(IsSaveProperty, value);
        }

        public bool IsCancel
        {
            get => (bool)GetValue(IsCancelProperty);
            set => SetValue(IsCancelProperty, value);
        }

        public bool IsPlus
        {
            get => (bool)GetValue(IsPlusProperty);
            set => SetValue(IsPlusProperty, value);
        }

        public bool IsMinus
        {
            get => (bool)GetValue(IsMinusProperty);
            set => SetValue(IsMinusProperty, value);
        }

        public bool IsMaximize
        {
            get => (bool)GetValue(IsMaximizeProperty);
            set => SetValue(IsMaximizeProperty, value);
        }

        public bool IsRestore
        {
            get => (bool)GetValue(IsRestoreProperty);
            set => SetValue(IsRestoreProperty, value);
        }

        public SimpleButton()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it overrides any height from the control's own
            // XAML. A height set by the page that uses the control is applied after construction
            // and replaces this 48.
            HeightRequest = 48;
        }

        /// <summary>
        /// This is async void because it is an event handler. An exception from a Clicked
        /// subscriber escapes here before any animation runs, and no caller can await or catch it.
        /// </summary>
        async void MainButton_Clicked(object sender, EventArgs e)
        {
            // Subscribers run synchronously first, so their work finishes before the fade starts.
            // Input is not blocked during the animation, so a second tap starts another fade.
            Clicked?.Invoke(this);
            // Dims to 50% opacity over 100 ms, then the next line restores full opacity over
            // another 100 ms, about 200 ms of feedback in all. Awaiting each step keeps the two in
            // order.
            await this.FadeTo(0.5d, 100, null);
            await this.FadeTo(1d, 100, null);
        }

        /// <summary>
        /// Pressed and Released take no action, so the fade after a click is the only visual
        /// response.
        /// </summary>
        void MainButton_Pressed(object sender, EventArgs e)
        {
        }

        void MainButton_Released(object sender, EventArgs e)
        {
        }
    }
}
