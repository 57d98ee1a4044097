/*
 * Builds the button's view tree in code: a grid stacks many images, each shown by one boolean
 * property of this control, then a color box, a label and a transparent ImageButton. The
 * ImageButton is added last, so it sits on top and receives the touches.
 */
using Xamarin.Forms;
using BooleanAlgebra.Converters;

namespace BooleanAlgebra.Controls {
    public partial class SimpleButton : ContentView {
        private void InitializeComponent() {
            Resources = new ResourceDictionary();
            Resources.Add("MenuCornerConverter", new MenuCornerConverter());

            var grid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            grid.SetBinding(HeightRequestProperty, new Binding("HeightRequest", source: this));
            grid.SetBinding(WidthRequestProperty, new Binding("WidthRequest", source: this));

            grid.Children.Add(CreateImage("menulauncher.png", "IsMenu"));

            grid.Children.Add(CreateColorImage("graybutton.png", "IsGray"));
            grid.Children.Add(CreateColorImage("yellowbutton.png", "IsYellow"));
            grid.Children.Add(CreateColorImage("greenbutton.png", "IsGreen"));
            grid.Children.Add(CreateColorImage("bluebutton.png", "IsBlue"));
            grid.Children.Add(CreateColorImage("blueroundbutton.png", "IsRoundBlue"));
            grid.Children.Add(CreateColorImage("lightbluebutton.png", "IsLightBlue"));
            grid.Children.Add(CreateColorImage("blackbutton.png", "IsBlack"));
            grid.Children.Add(CreateColorImage("orangebutton.png", "IsOrange"));
            grid.Children.Add(CreateColorImage("darkgreenbutton.jpg", "IsDarkGreen"));
            grid.Children.Add(CreateColorImage("redbutton.png", "IsRed"));
            grid.Children.Add(CreateColorImage("brownbutton.png", "IsBrown"));
            grid.Children.Add(CreateColorImage("purplebutton.png", "IsPurple"));
            grid.Children.Add(CreateColorImage("indianredbutton.png", "IsIndianRed"));

            grid.Children.Add(CreateImage("truthtable.png", "IsTruthTable"));
            grid.Children.Add(CreateImage("kmap.png", "IsKMap"));
            grid.Children.Add(CreateImage("circuit.png", "IsCircuit"));
            grid.Children.Add(CreateImage("canonical.png", "IsCanonical"));

            grid.Children.Add(CreateGateImage("and.png", "IsAnd"));
            grid.Children.Add(CreateGateImage("or.png", "IsOr"));
            grid.Children.Add(CreateGateImage("not.png", "IsNot"));
            grid.Children.Add(CreateGateImage("nand.png", "IsNand"));
            grid.Children.Add(CreateGateImage("nor.png", "IsNor"));
            grid.Children.Add(CreateGateImage("xor.png", "IsXor"));
            grid.Children.Add(CreateGateImage("xnor.png", "IsXnor"));

            grid.Children.Add(CreateImage("rateus.png", "IsRateUs"));
            grid.Children.Add(CreateImage("help.png", "IsHelp"));

            grid.Children.Add(CreateImage("edit.png", "IsEdit"));
            grid.Children.Add(CreateImage("save.png", "IsSave"));
            grid.Children.Add(CreateImage("cancel.png", "IsCancel"));
            grid.Children.Add(CreateImage("plus.png", "IsPlus"));
            grid.Children.Add(CreateImage("minus.png", "IsMinus"));
            grid.Children.Add(CreateImage("maximize.png", "IsMaximize"));
            grid.Children.Add(CreateImage("restore.png", "IsRestore"));

            grid.Children.Add(CreateImage("settings.png", "IsSettings"));

            var colorBox = new BoxView();
            colorBox.SetBinding(BackgroundColorProperty, new Binding("BackgroundColor", source: this));
            colorBox.SetBinding(IsVisibleProperty, new Binding("IsColor", source: this));
            grid.Children.Add(colorBox);

            var label = new Label {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, new Binding("Text", source: this));
            label.SetBinding(Label.TextColorProperty, new Binding("TextColor", source: this));
            grid.Children.Add(label);

            var mainButton = new ImageButton {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainButton.Clicked += MainButton_Clicked;
            mainButton.Pressed += MainButton_Pressed;
            mainButton.Released += MainButton_Released;
            grid.Children.Add(mainButton);

            Content = grid;
        }

        /// <summary>
        /// The binding path names a property on this control, so more than one image shows if more
        /// than one such flag is true.
        /// </summary>
        private Image CreateImage(string source, string visibilityPath) {
            var image = new Image {
                Source = ImageSource.FromFile(source)
            };
            image.SetBinding(IsVisibleProperty, new Binding(visibilityPath, source: this));
            return image;
        }

        /// <summary>
        /// Stretches the image to fill its cell, ignoring its aspect ratio.
        /// </summary>
        private Image CreateColorImage(string source, string visibilityPath) {
            var image = CreateImage(source, visibilityPath);
            image.Aspect = Aspect.Fill;
            image.HorizontalOptions = LayoutOptions.FillAndExpand;
            image.VerticalOptions = LayoutOptions.FillAndExpand;
            return image;
        }

        private Image CreateGateImage(string source, string visibilityPath) {
            var image = CreateImage(source, visibilityPath);
            image.Margin = new Thickness(2);
            return image;
        }
    }
}
