/*
 * A collapsible help panel whose header and body text are bindable, and whose Identifier, Min and
 * Max are passed to Rotater when the panel is first tapped. Each tap shows or hides the body,
 * turns the icon and starts or stops Rotater to match.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpItem : ContentView
    {
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create("HeaderText", typeof(string), typeof(HelpItem), "HEADER");

        public string HeaderText
        {
            set { SetValue(HeaderTextProperty, value); }
            get { return (string)GetValue(HeaderTextProperty); }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(HelpItem), "");

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        public static readonly BindableProperty IdentifierProperty =
           BindableProperty.Create("Identifier", typeof(string), typeof(HelpItem), "", propertyChanged: IdentifierChanged);

        public string Identifier
        {
            set { SetValue(IdentifierProperty, value); }
            get { return (string)GetValue(IdentifierProperty); }
        }

        /// <summary>
        /// Min and Max are read only on the first tap, so later changes never reach Rotater.
        /// </summary>
        public static readonly BindableProperty MinProperty =
        BindableProperty.Create("Min", typeof(int), typeof(HelpItem), 0);
        public int Min
        {
            set { SetValue(MinProperty, value); }
            get { return (int)GetValue(MinProperty); }
        }

        public static readonly BindableProperty MaxProperty =
        BindableProperty.Create("Max", typeof(int), typeof(HelpItem), 1);
        public int Max
        {
            set { SetValue(MaxProperty, value); }
            get { return (int)GetValue(MaxProperty); }
        }

        /// <summary>
        /// Cleared after the first tap so InitImages runs once per instance.
        /// </summary>
        private bool _firstTime = true;

        public HelpItem()
        {
            InitializeComponent();
        }

        static void IdentifierChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        async void ExpandCollapse_Tapped(object sender, EventArgs e)
        {
            BodyPanel.IsVisible = !BodyPanel.IsVisible;
            // A rotation of -270 becomes -90; any other value, including the starting one, becomes
            // -270, so the icon alternates between the two.
            ExpandCollapseIcon.Rotation = (ExpandCollapseIcon.Rotation == -270) ? -90 : -270;

            // Runs after the visibility flip but before Start, so Rotater is set up before its
            // first start.
            if (_firstTime)
            {
                Rotater.InitImages(Identifier, Min, Max);
                _firstTime = false;
            }

            // Start or Stop follows the new visibility, not the state before the tap.
            if (BodyPanel.IsVisible)
            {
                await Rotater.Start();
            }
            else
            {
                Rotater.Stop();
            }
        }
    }
}
