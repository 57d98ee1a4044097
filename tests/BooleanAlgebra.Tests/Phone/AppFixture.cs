/*
 * Sets up one running app shared by every test in the App collection and lets tests act on it as a
 * user would. AppFixture writes the saved settings, starts the app through the launcher, and keeps
 * what the screen, theme and background showed right after the start, before any test changes
 * them. Ui finds elements in the logical tree of the main page and sends clicks, taps and back
 * presses inside Act. After each act it lets the main looper run the work that act posted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Android.App;
using Android.OS;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Pages;
using Xamarin.Forms;
using Xunit;

namespace BooleanAlgebra.Tests.Phone
{
    /// <summary>
    /// Starts the app once for every app test, as the launcher does, with its saved settings in a
    /// folder of its own: a dark theme and a dark background colour saved by an earlier run.
    /// </summary>
    public sealed class AppFixture
    {
        /// <summary>
        /// A new GUID on each run keeps settings from other runs out of the folder.
        /// </summary>
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "BooleanAlgebra.Tests." + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The file below DataFolder that ReadSaved and WriteSaved both use.
        /// </summary>
        public static string SavedProperties => Path.Combine(DataFolder, "BooleanAlgebra", "PropertyStore.forms");

        public AppFixture()
        {
            // The variable and the saved file are both in place before Start, so the app starts as
            // after a run that saved a dark theme with this colour and opacity.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            WriteSaved(new Dictionary<string, object> { ["SelectedTheme"] = "dark", ["DarkBackColor"] = "#FF203040", ["DarkBackOpacity"] = 0.25 });
            Activity = Launcher.Program.Start();
            // These are read at once, before any test changes the theme, the colours or the
            // screen.
            StartScreen = Ui.Texts(Ui.Screen);
            StartTheme = Xamarin.Forms.Application.Current.UserAppTheme;
            StartBackColor = (Color)Xamarin.Forms.Application.Current.Resources["BackColor"];
            StartBackOpacity = (double)Xamarin.Forms.Application.Current.Resources["BackOpacity"];
        }

        public Activity Activity { get; }

        public List<string> StartScreen { get; }

        public OSAppTheme StartTheme { get; }

        public Color StartBackColor { get; }

        public double StartBackOpacity { get; }

        public static Dictionary<string, object> ReadSaved()
        {
            using (var stream = File.OpenRead(SavedProperties))
            {
                // Reads the file with the same serializer and type that WriteSaved writes it with.
                return (Dictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
            }
        }

        private static void WriteSaved(Dictionary<string, object> properties)
        {
            // The folder is created first because File.Create does not create missing directories.
            Directory.CreateDirectory(Path.GetDirectoryName(SavedProperties));
            using (var stream = File.Create(SavedProperties))
            {
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, properties);
            }
        }
    }

    /// <summary>
    /// xUnit builds one AppFixture for all classes in this collection and does not run them in
    /// parallel, so they act on the same app one after another.
    /// </summary>
    [CollectionDefinition("App")]
    public sealed class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// What a user does and sees on the running app. Each act runs with the main looper as the
    /// UI's context, and then lets the looper run what the act posted.
    /// </summary>
    public static class Ui
    {
        public static Page Screen => Xamarin.Forms.Application.Current.MainPage;

        public static void Act(Action action)
        {
            // The previous context is put back in finally even when the act throws. The looper
            // runs only after that, and not at all after a throw.
            var previous = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(Looper.MainLooper);
            try
            {
                action();
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
            Looper.MainLooper.Loop(TimeSpan.Zero);
        }

        /// <summary>Lets the app run its delayed work until the condition holds, five seconds at most.</summary>
        public static bool WaitUntil(Func<bool> condition)
        {
            // 100 rounds of 50 ms make the five seconds. The result is the condition's last check,
            // so a timeout gives false rather than an exception.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Looper.MainLooper.Loop(TimeSpan.FromMilliseconds(50));
            }
            return condition();
        }

        /// <summary>
        /// Walks the logical children in pre-order, leaving out the element itself.
        /// </summary>
        public static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        /// <summary>
        /// Gives the first match in that order; First throws when nothing matches.
        /// </summary>
        public static T Find<T>(Func<T, bool> match = null, Element root = null) where T : Element =>
            Descendants(root ?? Screen).OfType<T>().First(element => match == null || match(element));

        public static T Shown<T>(Func<T, bool> match = null, Element root = null) where T : Element =>
            Find<T>(element => IsShown(element) && (match == null || match(element)), root);

        /// <summary>
        /// An element is shown only if neither it nor any ancestor is an invisible VisualElement.
        /// </summary>
        public static bool IsShown(Element element)
        {
            for (; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                {
                    return false;
                }
            }
            return true;
        }

        public static List<string> Texts(Element element) => Launcher.Program.VisibleTexts(element).ToList();

        /// <summary>
        /// Single throws unless exactly one page in the tree is shown.
        /// </summary>
        public static View VisiblePage => (View)Descendants(Screen).OfType<IPage>().Single(page => IsShown((Element)page));

        /// <summary>
        /// The click goes to the first ImageButton inside the SimpleButton.
        /// </summary>
        public static void Click(SimpleButton button) =>
            Act(() => ((IButtonController)Find<ImageButton>(root: button)).SendClicked());

        public static void Click(Button button) => Act(() => ((IButtonController)button).SendClicked());

        public static void Tap(View view) => Act(() =>
        {
            // The recognizers are copied with ToList, so a handler that changes them does not
            // break the loop.
            foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                recognizer.SendTapped(view);
            }
        });

        public static bool Back()
        {
            var handled = false;
            // The result is set inside the act and read after Act returns.
            Act(() => handled = Screen.SendBackButtonPressed());
            return handled;
        }

        public static void Open(IconTypes iconType)
        {
            Home();
            // Only shown menu buttons are searched for the icon type.
            Click(Shown<MenuButton>(button => button.IconType == iconType));
        }

        public static SimpleButton HeaderButton(Func<SimpleButton, bool> match) => Shown(match, Find<HeaderControl>());

        /// <summary>
        /// Null while the toast is hidden.
        /// </summary>
        public static string ToastText => IsShown(Find<ToastMessage>()) ? Find<ToastMessage>().Text?.ToString() : null;

        /// <summary>Goes back until the main menu shows.</summary>
        public static void Home()
        {
            // Stops at the first back press the screen does not handle, or after four presses.
            for (int i = 0; i < 4 && Back(); i++)
            {
            }
        }

        public static void Resolve(string expression)
        {
            Home();
            var menu = Find<MainMenu>();
            // The text is set inside Act, so the work it posts runs before the click.
            Act(() => menu.Text = expression);
            Click(Find<SimpleButton>(button => button.Text == "Resolve", menu));
        }

        /// <summary>The minimal sums that the K-map control under root lists, from its term buttons.</summary>
        public static List<string> Solutions(Element root) =>
            Descendants(Find<ResultBox>(root: root)).OfType<FlexLayout>()
                .Select(terms => string.Join(" + ", terms.Children.OfType<Button>().Select(button => button.Text))).ToList();

        /// <summary>The F column of the truth table control, for the rows of its variables.</summary>
        public static string FColumn(TruthTable table, int variables)
        {
            // Labels that carry a gesture recognizer are taken as the F cells, and the first 1 <<
            // variables of them are used. Two variables give 4 cells, joined as in 0,0,0,1.
            var cells = Descendants(table).OfType<Label>().Where(label => label.GestureRecognizers.Count > 0);
            return string.Join(",", cells.Take(1 << variables).Select(label => label.Text));
        }
    }
}
