/*
 * Exercises the canonical, gate, help, rate and settings pages, mostly by reading the texts they
 * show. Opened swaps Console.Out for a StringWriter while an action runs, so that the "open" line
 * printed for each address can be compared. Console.Out is restored in a finally block, so a
 * throwing action cannot leave later tests writing into the capture. The settings test also reads
 * what the fixture saved after a sleep, and then re-initialises the theme service by hand.
 */
using System;
using System.IO;
using System.Linq;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Pages;
using BooleanAlgebra.Services;
using Xamarin.Forms;
using Xunit;
using static BooleanAlgebra.Tests.Phone.Ui;

namespace BooleanAlgebra.Tests.Phone
{
    [Collection("App")]
    public class PageTests
    {
        public PageTests(AppFixture app)
        {
        }

        /// <summary>
        /// Returns everything the action wrote to the console, trimmed. An action that prints
        /// nothing gives an empty string.
        /// </summary>
        static string Opened(Action act)
        {
            var output = new StringWriter();
            var standardOutput = Console.Out;
            Console.SetOut(output);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(standardOutput);
            }
            return output.ToString().Trim();
        }

        [Fact]
        public void CanonicalPageShowsTheTermListsAndFormsOrNothingForOneVariable()
        {
            Resolve("AB'");
            Open(IconTypes.CANONICAL);
            var texts = Texts(VisiblePage);
            Assert.Equal("Cannonical Forms (2)", texts[0]);
            // Each value is the text right after its title. AB' over A and B is true only for A =
            // 1, B = 0, so minterm 2 (binary 10), maxterms 0, 1 and 3, and the product of sums has
            // one factor per maxterm.
            Assert.Equal(new[] { "Σ(2)", "π(0, 1, 3)", "Ab", "(A + B)(A + b)(a + b)" },
                new[] { "Minterms", "Maxterms", "Sum of Products", "Product of Sums" }.Select(title => texts[texts.IndexOf(title) + 1]));

            Resolve("A");
            Open(IconTypes.CANONICAL);
            // With a single variable, none of the term lists or sum and product forms are shown.
            Assert.DoesNotContain(Texts(VisiblePage), text => text.StartsWith("Σ") || text.StartsWith("π") || text.Contains("+"));

            // Saved from the truth table page, the table of A is a function of A and B.
            Open(IconTypes.TRUTHTABLE);
            // Edit and then save, with no cell tapped, so the stored table becomes the
            // two-variable table of A.
            Click(HeaderButton(button => button.IsEdit));
            Click(HeaderButton(button => button.IsSave));
            Open(IconTypes.CANONICAL);
            // A is true in rows 10 and 11, so the minterms are 2 and 3.
            Assert.Contains("Σ(2, 3)", Texts(VisiblePage));
        }

        [Fact]
        public void PagesThatLoadAtOnceGiveACompletedTask()
        {
            // Only these four page types are collected, one of each, and each is expected to have
            // nothing to wait for when loaded.
            var pages = Descendants(Screen).OfType<IPage>().Where(page => page is MainMenu || page is HelpPage || page is SettingsPage || page is CanonicalPage).ToList();

            Assert.Equal(4, pages.Count);
            // The Load tasks must already be complete the moment they are returned, without
            // awaiting.
            Act(() => Assert.All(pages, page => Assert.True(page.Load().IsCompleted)));
        }

        [Fact]
        public void GatePagesShowTheGateItsTableAndCircuit()
        {
            Open(IconTypes.XOR);
            var page = VisiblePage;
            Assert.Equal("XOR Gate", Texts(page)[0]);
            // The F column of XOR over two inputs is 0, 1, 1, 0.
            Assert.Equal("0,1,1,0", FColumn(Find<TruthTable>(root: page), 2));
            Assert.Equal("aB+Ab", Find<CircuitBoard>(root: page).Expression);
            var gates = Descendants(Find<CircuitBoard>(root: page)).OfType<BooleanAlgebra.Controls.Gates.LogicGate>().Select(g => g.GateType.ToString()).ToList();
            // aB + Ab needs two NOT gates, two AND gates, one OR gate and three connectors for A,
            // B and F. Joints are left out, so their number is not part of the check.
            Assert.Equal(new[] { "AND", "AND", "CONNECTOR", "CONNECTOR", "CONNECTOR", "NOT", "NOT", "OR" }, gates.Where(g => g != "JOINT").OrderBy(g => g));

            Open(IconTypes.NOT);
            Assert.Equal("NOT Gate", Texts(page)[0]);
            Assert.False(IsShown(Find<TruthTable>(root: page)));
            Assert.False(IsShown(Find<KMap>(root: page)));
            // The NOT page hides its truth table and K-Map and shows its table as plain labels:
            // the header A a, then the rows 0 1 and 1 0.
            Assert.Contains("A a 0 1 1 0", string.Join(" ", Texts(page)));
        }

        [Fact]
        public void HelpExampleRunsOnTapAndLinksOpenTheirAddress()
        {
            Open(IconTypes.HELP);
            var item = Find<HelpItem>(root: VisiblePage);
            // Tapping the first help item's frame runs its example, which shows eight pictures, k0
            // to k7, the first one visible.
            Tap(Find<Frame>(root: item));

            var pictures = Descendants(item).OfType<Image>().ToList();
            Assert.Equal(Enumerable.Range(0, 8).Select(i => $"File: k{i}.png"), pictures.Select(image => image.Source.ToString()));
            Assert.True(IsShown(pictures[0]));
            Assert.Equal(1, Find<Grid>(grid => grid.Children.OfType<ImageButton>().Any(), item).Opacity);

            // Labels without formatted text add no spans, so only span-based links are searched,
            // and exactly one must carry the website text.
            var website = Descendants(VisiblePage).OfType<Label>().SelectMany(label => label.FormattedText?.Spans ?? new FormattedString().Spans)
                .Single(span => span.Text == "https://www.contact.example");
            var twitter = Find<Image>(image => image.Source.ToString() == "File: twittericon.png", VisiblePage);
            // The link span is tapped by firing its TapGestureRecognizer directly with a null
            // sender, and the printed open line is compared.
            Assert.Equal("open https://www.contact.example", Opened(() => Act(() => website.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(null))));
            Assert.Equal("open https://twitter.com/exampleaccount", Opened(() => Tap(twitter)));
        }

        [Fact]
        public void RateUsOpensTheStoreAddressOnAndroid()
        {
            // Choosing Rate Us prints the store open line and stays on the main menu.
            Assert.Equal("open https://play.google.com/store/apps/details?id=YOUR_PLAY_STORE_PACKAGE", Opened(() => Open(IconTypes.RATEUS)));
            Assert.True(IsShown(Find<MainMenu>()));
        }

        [Fact]
        public void SettingsChangeTheColourResourcesAndAreSaved()
        {
            Open(IconTypes.SETTINGS);
            var page = VisiblePage;
            var resources = Xamarin.Forms.Application.Current.Resources;

            // Setting the light radio switches the app's requested theme to light at once.
            Act(() => Find<RadioButton>(radio => (string)radio.Value == "light", page).IsChecked = true);
            Assert.Equal(OSAppTheme.Light, Xamarin.Forms.Application.Current.RequestedTheme);
            Act(() => Shown<Slider>(root: page).Value = 0.25);
            // A slider value of 0.25 gives a label colour with every channel at 0.75.
            Assert.Equal(Color.FromRgb(0.75, 0.75, 0.75), resources["LabelColor"]);
            // The second slider is picked by a maximum above 1.
            Act(() => Shown<Slider>(slider => slider.Maximum > 1, page).Value = 0.5);
            Assert.Equal(Color.FromRgb(0.5, 0.5, 0.5), resources["BackColor"]);

            // Sending sleep makes the app save its settings. There 0.75 × 255 = 191.25 is stored
            // as BF, and 0.5 × 255 = 127.5 as 7F.
            Act(() => Xamarin.Forms.Application.Current.SendSleep());
            var saved = AppFixture.ReadSaved();
            Assert.Equal("light", saved["SelectedTheme"]);
            Assert.Equal("#FFBFBFBF", saved["LightLabelColor"]);
            Assert.Equal("#FF7F7F7F", saved["LightBackColor"]);

            // A saved "system" follows the device theme from the next start on.
            Act(() =>
            {
                Xamarin.Forms.Application.Current.Properties["SelectedTheme"] = "system";
                ThemeService.Initialize();
            });
            // With "system" the app sets no user theme of its own, so the device theme applies.
            Assert.Equal(OSAppTheme.Unspecified, Xamarin.Forms.Application.Current.UserAppTheme);

            Act(() => Find<RadioButton>(radio => (string)radio.Value == "dark", page).IsChecked = true);
            // Choosing dark loads the back colour stored under DarkBackColor into the resources.
            Assert.Equal((Color)resources["BackColor"], Color.FromHex((string)Xamarin.Forms.Application.Current.Properties["DarkBackColor"]));
            Assert.Equal(OSAppTheme.Dark, Xamarin.Forms.Application.Current.RequestedTheme);
        }
    }
}
