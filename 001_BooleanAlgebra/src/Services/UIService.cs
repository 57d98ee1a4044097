/*
 * Acts as a static event hub between controls and pages: a caller raises a UI action through an
 * Invoke method, which fires the matching event. Most of these events carry the IconTypes of the
 * section involved. Nothing happens when no handler is subscribed. The class also holds shared
 * layout sizes and colours. InvokeMainMenu records the chosen menu in SelectedMenu before
 * notifying subscribers.
 */
using BooleanAlgebra.Controls;
using System;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace BooleanAlgebra.Services
{
    public static class UIService
    {
        /// <summary>
        /// Zero until a caller assigns them; nothing in this class updates them.
        /// </summary>
        public static double TotalHeight { get; set; }

        public static double TotalWidth { get; set; }

        public static IconTypes SelectedMenu { get; set; }

        /// <summary>
        /// Set from 50 through GridLength's implicit conversion from double, giving an absolute
        /// length.
        /// </summary>
        public static GridLength SIZE { get; internal set; } = 50;

        public static Color GRIDCOLOR { get; internal set; } = Color.FromRgb(127, 127, 127);

        public static Color EDITONECOLOR { get; internal set; } = Color.FromRgb(0x44, 0x72, 0xc4);

        public static Color EDITZEROCOLOR { get; internal set; } = Color.FromRgb(0x5b, 0x9b, 0xd5);

        public static Color BACKGROUNDCOLOR { get; internal set; } = Color.White;

        #region Events
        public static event Action<IconTypes> MenuIconClicked;

        public static event Action HeaderMenuClicked;

        public static event Action<IconTypes> EditClicked;

        public static event Action<IconTypes> PlusClicked;

        public static event Action<IconTypes> MinusClicked;

        public static event Action<IconTypes> SaveClicked;

        public static event Action<IconTypes> CancelClicked;

        public static event Action<IconTypes> BackClicked;

        public static event Action MaximizeClicked;

        public static event Action<bool> HeaderStateChanged;

        public static event Action<Tuple<FormattedString, Color>> ShowToast;
        #endregion

        public static void InvokeMainMenu(IconTypes iconType)
        {
            // Set before raising the event so handlers that read SelectedMenu already see the new
            // choice.
            SelectedMenu = iconType;
            MenuIconClicked?.Invoke(iconType);
        }

        public static void InvokeHeaderMenu()
        {
            HeaderMenuClicked?.Invoke();
        }

        #region Region Events
        public static void InvokeEdit(IconTypes iconType)
        {
            // Each Invoke method raises its event only when there is a subscriber; handlers then
            // run synchronously, in subscription order, on the caller's thread.
            EditClicked?.Invoke(iconType);
        }

        public static void InvokePlus(IconTypes iconType)
        {
            PlusClicked?.Invoke(iconType);
        }

        public static void InvokeMinus(IconTypes iconType)
        {
            MinusClicked?.Invoke(iconType);
        }

        public static void InvokeSave(IconTypes iconType)
        {
            SaveClicked?.Invoke(iconType);
        }

        public static void InvokeCancel(IconTypes iconType)
        {
            CancelClicked?.Invoke(iconType);
        }

        public static void InvokeMaximize()
        {
            MaximizeClicked?.Invoke();
        }

        public static void InvokeBack(IconTypes iconType)
        {
            BackClicked?.Invoke(iconType);
        }

        public static void InvokeHeaderStateChanged(bool showHeader)
        {
            HeaderStateChanged?.Invoke(showHeader);
        }

        public static void InvokeShowToast(Tuple<FormattedString, Color> toastType)
        {
            // The tuple is passed through as is, so the colour travels with the formatted text to
            // whichever handler shows it.
            ShowToast?.Invoke(toastType);
        }
        #endregion
    }
}
