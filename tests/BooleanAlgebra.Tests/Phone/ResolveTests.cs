/*
 * Checks what the Resolve action on the main menu does for both a good and a broken expression. A
 * good expression updates the truth table, K-Map, circuit and canonical forms and opens the K-Map
 * page. A broken one only shows a red toast, and the core keeps its version, table and variables.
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
    public class ResolveTests
    {
        public ResolveTests(AppFixture app)
        {
        }

        [Fact]
        public void ResolveUpdatesEveryViewAndOpensTheKMap()
        {
            // For AB + C the minimal solution lists C first.
            Resolve("AB + C");

            Assert.IsType<KMapPage>(VisiblePage);
            Assert.Equal(new[] { "C + AB" }, Solutions(VisiblePage));
            Assert.StartsWith("Updated Truth table, K-Map, Circuit and Canonical Forms", ToastText);

            Open(IconTypes.TRUTHTABLE);
            // Over rows ABC = 000 to 111, C sets rows 1, 3, 5 and 7 and AB sets rows 6 and 7,
            // giving minterms 1, 3, 5, 6, 7 and maxterms 0, 2, 4.
            Assert.Equal("0,1,0,1,0,1,1,1", FColumn(Shown<TruthTable>(), 3));
            Open(IconTypes.CANONICAL);
            Assert.Contains("Σ(1, 3, 5, 6, 7)", Texts(VisiblePage));
            Assert.Contains("π(0, 2, 4)", Texts(VisiblePage));
        }

        [Theory]
        [InlineData("A+")]
        [InlineData("")]
        public void BrokenExpressionOnlyShowsTheRedToast(string expression)
        {
            // A valid two-variable expression is resolved first, so there is a known state for the
            // broken one to leave untouched.
            Resolve("A^B");
            var version = CoreService.Version;
            var truthTable = CoreService.BooleanCore.TruthTable;

            // Both an unfinished sum and empty input are rejected.
            Resolve(expression);

            Assert.Equal("Please enter a valid expression!", ToastText);
            Assert.Equal(Color.Red, Find<ToastMessage>().BackgroundColor);
            Assert.True(Find<MainMenu>().IsVisible);
            Assert.Equal(version, CoreService.Version);
            Assert.Equal(truthTable, CoreService.BooleanCore.TruthTable);
            Assert.Equal("AB", CoreService.BooleanCore.VariableNames);
        }
    }
}
