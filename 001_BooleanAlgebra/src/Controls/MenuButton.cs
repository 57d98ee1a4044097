/*
 * Picks a menu button's colour and icon through two enum properties, and mirrors each choice into
 * a set of boolean flag properties. Each change runs ShowFlag over the matching table. ShowFlag
 * sets every flag in that table to whether its key equals the new value, so at most one flag of a
 * kind is on at a time. The constructor applies the default colour itself, while the icon flags
 * are only set once IconType changes.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BooleanAlgebra.Controls
{
    /// <summary>
    /// A SimpleButton of the menus: IconColor switches on the matching colour flag and IconType
    /// the matching icon flag, and every other flag of the kind off.
    /// </summary>
    public class MenuButton : SimpleButton
    {
        /// <summary>
        /// The callback reads _colorFlags only when a value changes, which is after every static
        /// field is set, so the table being declared further down does no harm.
        /// </summary>
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(
            propertyName: nameof(IconColor),
            returnType: typeof(ButtonColors),
            declaringType: typeof(MenuButton),
            defaultValue: ButtonColors.BLACK,
            propertyChanged: (bindable, oldValue, newValue) => ((MenuButton)bindable).ShowFlag(_colorFlags, newValue));

        /// <summary>
        /// MAINMENU, the default, has no key in _iconFlags, so choosing it switches all fourteen
        /// icon flags off.
        /// </summary>
        public static readonly BindableProperty IconTypeProperty = BindableProperty.Create(
            propertyName: nameof(IconType),
            returnType: typeof(IconTypes),
            declaringType: typeof(MenuButton),
            defaultValue: IconTypes.MAINMENU,
            propertyChanged: (bindable, oldValue, newValue) => ((MenuButton)bindable).ShowFlag(_iconFlags, newValue));

        /// <summary>
        /// Keys are object because propertyChanged hands the new value over boxed; ShowFlag
        /// compares them with Equals rather than by reference.
        /// </summary>
        private static readonly Dictionary<object, BindableProperty> _colorFlags = new Dictionary<object, BindableProperty>
        {
            [ButtonColors.BLACK] = IsBlackProperty,
            [ButtonColors.BLUE] = IsBlueProperty,
            [ButtonColors.GRAY] = IsGrayProperty,
            [ButtonColors.GREEN] = IsGreenProperty,
            [ButtonColors.LIGHTBLUE] = IsLightBlueProperty,
            [ButtonColors.ORANGE] = IsOrangeProperty,
            [ButtonColors.YELLOW] = IsYellowProperty,
            [ButtonColors.DARKGREEN] = IsDarkGreenProperty,
            [ButtonColors.BROWN] = IsBrownProperty,
            [ButtonColors.PURPLE] = IsPurpleProperty,
            [ButtonColors.RED] = IsRedProperty,
            [ButtonColors.INDIANRED] = IsIndianRedProperty,
        };

        private static readonly Dictionary<object, BindableProperty> _iconFlags = new Dictionary<object, BindableProperty>
        {
            [IconTypes.TRUTHTABLE] = IsTruthTableProperty,
            [IconTypes.KMAP] = IsKMapProperty,
            [IconTypes.CIRCUIT] = IsCircuitProperty,
            [IconTypes.CANONICAL] = IsCanonicalProperty,
            [IconTypes.AND] = IsAndProperty,
            [IconTypes.OR] = IsOrProperty,
            [IconTypes.NOT] = IsNotProperty,
            [IconTypes.NAND] = IsNandProperty,
            [IconTypes.NOR] = IsNorProperty,
            [IconTypes.XOR] = IsXorProperty,
            [IconTypes.XNOR] = IsXnorProperty,
            [IconTypes.HELP] = IsHelpProperty,
            [IconTypes.RATEUS] = IsRateUsProperty,
            [IconTypes.SETTINGS] = IsSettingsProperty,
        };

        public ButtonColors IconColor
        {
            get => (ButtonColors)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public IconTypes IconType
        {
            get => (IconTypes)GetValue(IconTypeProperty);
            set => SetValue(IconTypeProperty, value);
        }

        public MenuButton()
        {
            // A default value raises no change, so the default colour is switched on here.
            ShowFlag(_colorFlags, IconColor);
        }

        private void ShowFlag(Dictionary<object, BindableProperty> flags, object selected)
        {
            foreach (var flag in flags)
            {
                // For IconColor BLUE, the boxed BLUE key equals the selected value, so IsBlue is
                // set true and the other eleven colour flags are set false.
                SetValue(flag.Value, flag.Key.Equals(selected));
            }
        }
    }
}
