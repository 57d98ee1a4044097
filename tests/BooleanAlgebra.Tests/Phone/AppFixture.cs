using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Pages;
using Xamarin.Forms;
using Xunit;

namespace BooleanAlgebra.Tests.Phone
{
    /// <summary>
    /// Starts the app once for every app test, as the launcher does, with its saved settings in a
    /// folder of its own; the tests then act on it as a user does.
    /// </summary>
    public sealed class AppFixture
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "BooleanAlgebra.Tests." + Guid.NewGuid().ToString("N"));

        public AppFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Activity = Launcher.Program.Start();
        }

        public Activity Activity { get; }
    }

    [CollectionDefinition("App")]
    public sealed class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// What a user does and sees on the running app.
    /// </summary>
    public static class Ui
    {
        public static Page Screen => Xamarin.Forms.Application.Current.MainPage;

        public static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        public static T Find<T>(Func<T, bool> match = null, Element root = null) where T : Element =>
            Descendants(root ?? Screen).OfType<T>().First(element => match == null || match(element));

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

        /// <summary>The page of the main page's page grid that is shown.</summary>
        public static T Page<T>() where T : View => Find<T>();

        public static View VisiblePage =>
            Descendants(Screen).OfType<IPage>().Cast<View>().Single(page => IsShown(page));

        public static void Click(SimpleButton button) =>
            ((IButtonController)Find<ImageButton>(root: button)).SendClicked();

        public static void Click(Button button) => ((IButtonController)button).SendClicked();

        public static void Tap(View view)
        {
            foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                recognizer.SendTapped(view);
            }
        }

        public static MenuButton MenuButton(IconTypes iconType, Element root = null) =>
            Find<MenuButton>(button => button.IconType == iconType && IsShown(button), root);

        public static SimpleButton HeaderButton(Func<SimpleButton, bool> match) =>
            Find<SimpleButton>(button => match(button) && IsShown(button), Find<HeaderControl>());

        public static string ToastText => Find<ToastMessage>().Text?.ToString();

        /// <summary>Goes back until the main menu shows.</summary>
        public static void Home()
        {
            for (int i = 0; i < 4 && Screen.SendBackButtonPressed(); i++)
            {
            }
        }

        public static void Resolve(string expression)
        {
            Home();
            var menu = Find<MainMenu>();
            menu.Text = expression;
            Click(Find<SimpleButton>(button => button.Text == "Resolve", menu));
        }
    }
}
