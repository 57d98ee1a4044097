// The stand-in host's launcher: does what Android does to start the app - creates the activity
// whose [Activity] says MainLauncher = true and runs its OnCreate - then writes the visible screen
// as text, sends the app to sleep and ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using BooleanAlgebra.Droid;
using Xamarin.Forms;

namespace BooleanAlgebra.Launcher
{
    public static class Program
    {
        public static void Main()
        {
            var activity = Start();
            foreach (var text in VisibleTexts(Xamarin.Forms.Application.Current.MainPage))
            {
                Console.WriteLine(text);
            }
            activity.Finish();
        }

        /// <summary>
        /// Starts the head's main-launcher activity from the application's context and gives the
        /// activity that is on screen afterwards.
        /// </summary>
        public static Activity Start()
        {
            var launcher = typeof(MainActivity).Assembly.GetTypes()
                .Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            new Android.App.Application().StartActivity(launcher);
            return Activity.Foreground;
        }

        /// <summary>
        /// The texts of the visible labels, entries and buttons under the element, in tree order.
        /// </summary>
        public static IEnumerable<string> VisibleTexts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            var text = element is Label label ? label.FormattedText?.ToString() ?? label.Text
                : element is Entry entry ? entry.Text
                : element is Button button ? button.Text
                : null;
            if (!string.IsNullOrEmpty(text))
            {
                yield return text;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var childText in VisibleTexts(child))
                {
                    yield return childText;
                }
            }
        }
    }
}
