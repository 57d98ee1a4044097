/*
 * Declares the static BindableProperty registrations that give SimpleButton a text string, a text
 * colour and a long set of independent boolean flags. Each field is created once per type by
 * BindableProperty.Create and shared by every SimpleButton. The value for a given button lives in
 * that instance's own property store and is read or written through GetValue and SetValue with the
 * field as key. No registration passes a validation or change callback, so setting a value only
 * stores it and raises the change notification that bindings and triggers observe.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    public partial class SimpleButton : ContentView
    {
        #region BindableProperty

        /// <summary>
        /// Bindable properties for this control; the flags are read by the bindings that
        /// InitializeComponent in SimpleButton.Layout.cs builds. Each propertyName string must match
        /// the CLR property name those bindings use, or the binding silently finds nothing.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: "Text",
            returnType: typeof(string),
            declaringType: typeof(SimpleButton),
            defaultValue: "");

        /// <summary>
        /// The default must be an instance of returnType, because Create rejects a default of
        /// another type. Such a mismatch would throw while the static fields initialize, so the
        /// first use of SimpleButton would fail. Color.White satisfies this for
        /// Xamarin.Forms.Color, and a button whose TextColor is never set reads back white.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            propertyName: "TextColor",
            returnType: typeof(Xamarin.Forms.Color),
            declaringType: typeof(SimpleButton),
            defaultValue: Color.White);

        /// <summary>
        /// IsMenu opens the run of boolean flags, and every flag has a default of false. A button
        /// with no flags set therefore reads false for each one. Calling ClearValue on a flag
        /// returns it to false rather than to any earlier value.
        /// </summary>
        public static readonly BindableProperty IsMenuProperty = BindableProperty.Create(
            propertyName: "IsMenu",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        /// <summary>
        /// The flags named after colours, from IsBlue through IsIndianRed, are separate properties.
        /// Nothing in these declarations keeps them exclusive, so setting IsBlue and IsRed on one
        /// button leaves both true. Which one takes effect is decided only by the code that reads
        /// them.
        /// </summary>
        public static readonly BindableProperty IsBlueProperty = BindableProperty.Create(
            propertyName: "IsBlue",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsRoundBlueProperty = BindableProperty.Create(
            propertyName: "IsRoundBlue",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsGreenProperty = BindableProperty.Create(
            propertyName: "IsGreen",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsGrayProperty = BindableProperty.Create(
            propertyName: "IsGray",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        /// <summary>
        /// When adding a flag, copy this pattern and keep propertyName equal to the field name
        /// without its Property suffix. XAML looks up the static field named Name plus Property for
        /// an attribute called Name, and the two spellings must agree for it to be found.
        /// </summary>
        public static readonly BindableProperty IsYellowProperty = BindableProperty.Create(
            propertyName: "IsYellow",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsLightBlueProperty = BindableProperty.Create(
            propertyName: "IsLightBlue",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsBlackProperty = BindableProperty.Create(
            propertyName: "IsBlack",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsOrangeProperty = BindableProperty.Create(
            propertyName: "IsOrange",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsDarkGreenProperty = BindableProperty.Create(
            propertyName: "IsDarkGreen",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsRedProperty = BindableProperty.Create(
            propertyName: "IsRed",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsBrownProperty = BindableProperty.Create(
            propertyName: "IsBrown",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsPurpleProperty = BindableProperty.Create(
            propertyName: "IsPurple",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsIndianRedProperty = BindableProperty.Create(
            propertyName: "IsIndianRed",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        /// <summary>
        /// IsColor is registered exactly like the flags around it: a plain bool with a default of
        /// false and no callback. Its value is read only by code that binds to it, not by anything
        /// in this declaration.
        /// </summary>
        public static readonly BindableProperty IsColorProperty = BindableProperty.Create(
            propertyName: "IsColor",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        /// <summary>
        /// IsTruthTable, IsKMap, IsCircuit and IsCanonical follow the same bool and false pattern.
        /// They are independent of the colour flags, so one button can carry, for example, IsGreen
        /// and IsKMap together.
        /// </summary>
        public static readonly BindableProperty IsTruthTableProperty = BindableProperty.Create(
            propertyName: "IsTruthTable",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsKMapProperty = BindableProperty.Create(
            propertyName: "IsKMap",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsCircuitProperty = BindableProperty.Create(
            propertyName: "IsCircuit",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsCanonicalProperty = BindableProperty.Create(
            propertyName: "IsCanonical",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        /// <summary>
        /// The flags named after logic operations, IsAnd through IsXnor, are plain bools as well.
        /// Because no default binding mode is passed, each registration takes the library default
        /// of one-way. A binding on these flags therefore moves values from its source into the
        /// button and never back.
        /// </summary>
        public static readonly BindableProperty IsAndProperty = BindableProperty.Create(
            propertyName: "IsAnd",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsOrProperty = BindableProperty.Create(
            propertyName: "IsOr",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsNotProperty = BindableProperty.Create(
            propertyName: "IsNot",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsNandProperty = BindableProperty.Create(
            propertyName: "IsNand",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsNorProperty = BindableProperty.Create(
            propertyName: "IsNor",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsXorProperty = BindableProperty.Create(
            propertyName: "IsXor",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsXnorProperty = BindableProperty.Create(
            propertyName: "IsXnor",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        /// <summary>
        /// The remaining flags, IsHelp through IsRestore, follow the same shape: a bool, declared
        /// on SimpleButton, false by default, with no coercion. An assigned value is stored exactly
        /// as given.
        /// </summary>
        public static readonly BindableProperty IsHelpProperty = BindableProperty.Create(
            propertyName: "IsHelp",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsRateUsProperty = BindableProperty.Create(
            propertyName: "IsRateUs",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsSettingsProperty = BindableProperty.Create(
            propertyName: "IsSettings",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsEditProperty = BindableProperty.Create(
            propertyName: "IsEdit",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsSaveProperty = BindableProperty.Create(
            propertyName: "IsSave",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsCancelProperty = BindableProperty.Create(
            propertyName: "IsCancel",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsPlusProperty = BindableProperty.Create(
            propertyName: "IsPlus",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsMinusProperty = BindableProperty.Create(
            propertyName: "IsMinus",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        public static readonly BindableProperty IsMaximizeProperty = BindableProperty.Create(
            propertyName: "IsMaximize",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);

        /// <summary>
        /// IsRestore is the last registration in the region. All the fields here are static
        /// readonly and are set up together when the type initializes, so their order in the file
        /// does not affect behaviour.
        /// </summary>
        public static readonly BindableProperty IsRestoreProperty = BindableProperty.Create(
            propertyName: "IsRestore",
            returnType: typeof(bool),
            declaringType: typeof(SimpleButton),
            defaultValue: false);
        #endregion

    }
}
