/*
 * Checks that editing the truth table or the K-Map saves to every view, that cancel undoes
 * variable changes, and how K-Map terms colour their cells. Edit maps a word to the header button
 * to click, and any word it does not know selects the minus button. The map is found as the grid
 * with 24 children, and in edit mode its cells are the labels that have gesture recognizers.
 */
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
    public class TableAndMapTests
    {
        public TableAndMapTests(AppFixture app)
        {
        }

        /// <summary>
        /// The page header is the label with formatted text, and its text carries the variable
        /// count in brackets.
        /// </summary>
        static Label Header(View page) => Find<Label>(label => label.FormattedText != null, page);

        static void Edit(string button) => Click(HeaderButton(b =>
            button == "edit" ? b.IsEdit : button == "save" ? b.IsSave : button == "cancel" ? b.IsCancel : button == "plus" ? b.IsPlus : b.IsMinus));

        [Fact]
        public void TruthTableEditSavesToEveryViewAndCancelRestores()
        {
            Resolve("AB + C");
            Open(IconTypes.TRUTHTABLE);
            var page = VisiblePage;
            var table = Find<TruthTable>(root: page);
            Assert.Equal("Truth Table (3)", Header(page).FormattedText.ToString());

            Edit("edit");
            // The first tappable label is row 0, so saving flips 0,1,0,1,0,1,1,1 to
            // 1,1,0,1,0,1,1,1.
            Tap(Descendants(table).OfType<Label>().First(label => label.GestureRecognizers.Count > 0));
            Edit("save");

            Assert.Equal(new[] { 1, 1, 0, 1, 0, 1, 1, 1 }, CoreService.BooleanCore.TruthTable);
            Assert.StartsWith("Updated Truth table", ToastText);
            Open(IconTypes.KMAP);
            // Row 0 adds minterm ABC = 000, which the new term ab covers together with minterm 1.
            Assert.Equal(new[] { "C + ab + AB" }, Solutions(VisiblePage));

            Open(IconTypes.TRUTHTABLE);
            Edit("edit");
            Edit("minus");
            Assert.Equal("Truth Table (2)", Header(page).FormattedText.ToString());
            // Two variables is the least allowed, so this second minus is refused with a toast.
            Edit("minus");
            Assert.Equal("Requires atleast 2 variables", ToastText);
            Edit("plus");
            Edit("plus");
            // From two variables, plus goes to three, then four, and the third plus is refused.
            Edit("plus");
            Assert.StartsWith("This app supports 4 variables only", ToastText);
            // Cancel undoes the variable changes and restores the saved three-variable table.
            Edit("cancel");

            Assert.Equal("Truth Table (3)", Header(page).FormattedText.ToString());
            Assert.Equal("1,1,0,1,0,1,1,1", FColumn(table, 3));
            Assert.Equal(new[] { 1, 1, 0, 1, 0, 1, 1, 1 }, CoreService.BooleanCore.TruthTable);
        }

        [Fact]
        public void KMapTermColoursExactlyItsCellsAndTappingAgainClearsThem()
        {
            Resolve("A'BC + BD + A'C'D + ABC' + ACD");
            var page = VisiblePage;
            // Only the map grid has 24 children.
            var grid = Find<Grid>(g => g.Children.Count == 24, page);
            Color[] Backgrounds() => grid.Children.Select(cell => cell.BackgroundColor).ToArray();
            var before = Backgrounds();
            Assert.Equal("Karnaugh Map (4)", Header(page).FormattedText.ToString());
            Assert.Equal(new[] { "acD + aBC + ABc + ACD" }, Solutions(page));
            Assert.DoesNotContain("* showing top 3 results.", Texts(page));

            var term = Find<Button>(button => button.Text == "ACD", page);
            var termColour = term.TextColor;
            Click(term);
            // ACD: rows AB and Ab (A = 1), column CD.
            var coloured = Enumerable.Range(0, 24).Where(i => Backgrounds()[i] != before[i]);
            Assert.Equal(new[] { 17, 22 }, coloured);
            Assert.Equal(termColour, grid.Children[17].BackgroundColor);

            Click(term);
            // A second click on the same term returns its cells to white.
            Assert.All(new[] { 17, 22 }, i => Assert.Equal(Color.White, grid.Children[i].BackgroundColor));

            // The expression button clears its pressed terms, and then shows unpressed again once
            // another term is pressed and unpressed.
            var box = Find<ResultBox>(root: page);
            var expressionButton = Find<Button>(button => button.Text == "?", box);
            Click(term);
            Click(expressionButton);
            Assert.All(new[] { 17, 22 }, i => Assert.Equal(Color.White, grid.Children[i].BackgroundColor));
            var other = Find<Button>(button => button.Text == "acD", box);
            Click(other);
            Click(other);
            // After another term is pressed and released, the expression button is white again.
            Assert.Equal(Color.White, expressionButton.BackgroundColor);
        }

        [Fact]
        public void KMapWithManySolutionsShowsTheTopThreeAndEditSavesTheMap()
        {
            // The expression is true when at least two of the four variables are set but not all
            // four, and it has 32 minimal solutions.
            Resolve("(AB+AC+AD+BC+BD+CD)(A'+B'+C'+D')");
            var page = VisiblePage;

            Assert.Equal(32, CoreService.Results.Count());
            Assert.Equal(3, Solutions(page).Count);
            // Only three solutions are listed, with a note saying so.
            Assert.Contains("* showing top 3 results.", Texts(page));

            Edit("edit");
            var cells = Descendants(Find<Grid>(g => g.Children.Count == 24, page)).OfType<Label>().Where(label => label.GestureRecognizers.Count > 0).ToList();
            // The zeros, minterms 0, 1, 2, 4, 8 and 15, at their places in the map's rows ab, aB, AB,
            // Ab and columns cd, cD, CD, Cd.
            foreach (var cell in new[] { 0, 1, 3, 4, 12, 10 })
            {
                Tap(cells[cell]);
            }
            Edit("save");

            // With the six zeros set, every row is 1, so the only solution is the constant 1 and
            // the note disappears.
            Assert.Equal(Enumerable.Repeat(1, 16), CoreService.BooleanCore.TruthTable);
            Assert.Equal(new[] { "1" }, Solutions(page));
            Assert.DoesNotContain("* showing top 3 results.", Texts(page));
        }
    }
}
