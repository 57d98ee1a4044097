/*
 * Drives the circuit page of the running app through the shared UI helpers. It checks gate counts,
 * input toggling, the layout of single gates and switching between minimal solutions. Each
 * end-to-end test resolves an expression first and opens the circuit icon second, then reads the
 * gates back from the shown CircuitBoard. Gates() searches the board anew on every call, so each
 * lookup sees the board as it is after the latest action.
 */
using System;
using System.Linq;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Controls.Gates;
using Xamarin.Forms;
using Xunit;
using static BooleanAlgebra.Tests.Phone.Ui;

namespace BooleanAlgebra.Tests.Phone
{
    /// <summary>
    /// Joining the "App" collection makes xUnit give every class in it the same AppFixture and run
    /// those classes one after another, since they all drive one shared app screen.
    /// </summary>
    [Collection("App")]
    public class CircuitTests
    {
        /// <summary>
        /// The fixture is requested only so xUnit builds the shared app before these tests run; it
        /// is not kept.
        /// </summary>
        public CircuitTests(AppFixture app)
        {
        }

        static LogicGate[] Gates() => Descendants(Shown<CircuitBoard>()).OfType<LogicGate>().ToArray();

        /// <summary>
        /// Single throws when no connector or more than one connector carries the name, so a
        /// duplicated label fails the test at this point.
        /// </summary>
        static LogicGate Input(string name) => Gates().Single(gate => gate.GateType == GateType.CONNECTOR && gate.Text == name);

        [Fact]
        public void InputsDriveFAndMaximiseHidesTheHeaderUntilBack()
        {
            Resolve("A'BC + BD + A'C'D + ABC' + ACD");
            Open(IconTypes.CIRCUIT);

            // The 4 in the header is the variable count, and in the solution a lower-case letter
            // is the complemented variable, as A'BC becomes aBC.
            Assert.Contains("Circuit Diagram (4)", Texts(VisiblePage));
            Assert.Equal("acD + aBC + ABc + ACD", Shown<SelectorControl>().SelectedItem);
            // The connectors are the four inputs followed by the output F, one AND gate per term
            // of the solution and one OR gate joining them.
            Assert.Equal(new[] { "A", "B", "C", "D", "F" }, Gates().Where(g => g.GateType == GateType.CONNECTOR).Select(g => g.Text));
            Assert.Equal(4, Gates().Count(g => g.GateType == GateType.AND));
            Assert.Single(Gates(), g => g.GateType == GateType.OR);
            Assert.False(Input("F").OutputValue);

            // With only A and C set (B = 0, D = 0), no term holds because ACD still needs D.
            // Setting D makes ACD true. Clearing C then fails acD (needs a), ABc (needs B) and ACD
            // (needs C).
            Tap(Input("A"));
            Tap(Input("C"));
            Assert.False(Input("F").OutputValue);
            Tap(Input("D"));
            Assert.True(Input("F").OutputValue);
            // F is also a connector, but tapping it leaves its value alone because it is the
            // output, not an input.
            Tap(Input("F"));
            Assert.True(Input("F").OutputValue);
            Tap(Input("C"));
            Assert.False(Input("F").OutputValue);

            Assert.True(WaitUntil(() => ToastText == "Tap on  variable names in the circuit to toggle input values."));

            // The grid with three rows is the page layout, and its first row holds the header that
            // maximising collapses to a height of 0.
            var headerRow = Find<Grid>(grid => grid.RowDefinitions.Count == 3).RowDefinitions[0];
            Click(HeaderButton(button => button.IsMaximize));
            Assert.Equal(0, headerRow.Height.Value);
            // Back returns true here because leaving the maximised view handles the press, and the
            // header row goes back to automatic height.
            Assert.True(Back());
            Assert.Equal(GridLength.Auto, headerRow.Height);
        }

        [Fact]
        public void JointWithoutInputAndXorGatesStillLayOut()
        {
            Act(() =>
            {
                // A JOINT gate with no input attached has nothing to lay out, so GetChildrenLayout
                // comes back empty.
                var joint = new LogicGate();
                joint.SetGateType(GateType.JOINT);
                Assert.Empty(joint.GetChildrenLayout());

                foreach (var type in new[] { GateType.XOR, GateType.XNOR })
                {
                    var gate = new LogicGate();
                    gate.SetGateType(type);
                    // Each XOR or XNOR gate shows exactly one visible image and carries its type
                    // name among its texts.
                    Assert.Single(Descendants(gate).OfType<Image>(), image => image.IsVisible);
                    Assert.Contains(type.ToString(), Texts(gate));
                }
            });
        }

        [Fact]
        public void PickingAnotherSolutionDrawsItsCircuit()
        {
            Resolve("A'B + B'C + AC'");
            Open(IconTypes.CIRCUIT);
            var picker = Shown<SelectorControl>();
            // Joint labels are the solution's terms in upper case, concatenated, so "Ab + Bc + aC"
            // would read "ABBCAC".
            string Joints() => string.Concat(Gates().Where(g => g.GateType == GateType.JOINT).Select(g => g.Text));
            // The expression has two minimal solutions of three terms each. Terms inside each
            // solution and the solutions themselves are sorted ordinally, so the check does not
            // depend on the order the picker lists them in.
            Assert.Equal(new[] { "Ab,Bc,aC", "Ac,aB,bC" },
                picker.ItemsSource.Select(s => string.Join(",", s.Split(" + ").OrderBy(t => t, StringComparer.Ordinal))).OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal(picker.ItemsSource.First(), picker.SelectedItem);
            Assert.Equal(picker.SelectedItem.Replace(" + ", "").ToUpper(), Joints());

            // A source bound to the picker's choice gets the row that the user taps.
            var chosen = new Label { Text = picker.SelectedItem };
            Act(() => picker.SetBinding(SelectorControl.SelectedItemProperty, new Binding(nameof(Label.Text), source: chosen)));
            // The first Frame in the picker opens its list, and the frames after it are the rows
            // to choose from, hence Skip(1).
            Tap(Find<Frame>(root: picker));
            var choices = Descendants(picker).OfType<Frame>().Skip(1).ToList();
            Assert.Equal(2, choices.Count);
            Tap(choices[1]);
            // The binding is removed once the tap is done, so the label does not keep driving the
            // picker in later tests.
            Act(() => picker.RemoveBinding(SelectorControl.SelectedItemProperty));

            Assert.Equal(picker.ItemsSource.Last(), chosen.Text);
            Assert.Equal(picker.ItemsSource.Last(), picker.SelectedItem);
            Assert.Equal(picker.SelectedItem.Replace(" + ", "").ToUpper(), Joints());
            // The second solution also has three terms, so the rebuilt circuit again has three AND
            // gates.
            Assert.Equal(3, Gates().Count(g => g.GateType == GateType.AND));
        }
    }
}
