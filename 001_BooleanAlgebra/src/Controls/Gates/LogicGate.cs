/*
 * A Xamarin.Forms view for one gate in a drawn logic circuit: it holds the gates feeding it,
 * computes a boolean output from them according to its gate type, and paints its shapes and wire
 * views by that value. SetGateType chooses which shape is shown and what label it carries. Input
 * and Output link gates into a graph, and UpdateOutputLine recomputes this gate's value, recolors
 * it, then calls UpdateOutputLine on every Output gate so a change travels downstream.
 * GetChildrenLayout yields, in grid units taken from Row and Column, the wire segments joining
 * each input to this gate. Tapping the view raises Clicked with the gate itself.
 */
using BooleanAlgebra.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls.Gates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogicGate : ContentView, ILogicGate
    {
        /// <summary>
        /// Lime is used when OutputValue is true and Red when false, for the joint fill, the
        /// connector border and every view in Lines.
        /// </summary>
        private Color _onColor = Color.Lime, _offColor = Color.Red;

        private Dictionary<int, BoxView[]> _circuitLines;

        /// <summary>
        /// Stays JOINT until SetGateType is called; GetResult and GetChildrenLayout both branch on
        /// this value.
        /// </summary>
        private GateType _gateType = GateType.JOINT;

        /// <summary>
        /// OutputPoint adds half of each to the layout origin to reach the gate's centre.
        /// </summary>
        private double _height, _width;

        /// <summary>
        /// Set by SetOutlineColor, but UpdateOutputLine later overwrites the connector border with
        /// the state color.
        /// </summary>
        private Color _outlineColor = Color.Transparent;

        public event Action<ILogicGate> Clicked;

        public int Row { get; set; }

        public int Column { get; set; }

        public string Text { get; private set; }

        public GateType GateType => _gateType;

        /// <summary>
        /// Value to gate.
        /// </summary>
        public ObservableCollection<ILogicGate> Input { get; set; }

        /// <summary>
        /// Single Block or single line.
        /// </summary>
        public List<View> Lines { get; set; } = new List<View>();

        /// <summary>
        /// Blocks that takes value from this gate.
        /// </summary>
        public List<ILogicGate> Output { get; set; } = new List<ILogicGate>();

        /// <summary>
        /// Output value.
        /// </summary>
        public bool OutputValue { get; set; }

        public LogicGate()
        {
            InitializeComponent();
            Input = new ObservableCollection<ILogicGate>();
            // Binding to itself lets the XAML bind directly to this gate's own properties.
            BindingContext = this;
        }

        /// <summary>
        /// Get lines which link this gate with it's parent (e.g. NOT, ..)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<(ILogicGate, Rectangle)> GetChildrenLayout()
        {
            if (_gateType == GateType.JOINT && Input.Count > 0)
            {
                // A JOINT gets one vertical segment of width 0 at the first input's column, with
                // height equal to the row difference.
                var first = Input.FirstOrDefault();
                yield return (first,
                    new Rectangle(first.Column, first.Row, 0, Row - first.Row));
            }
            else if ((_gateType == GateType.NOT || _gateType == GateType.CONNECTOR) && Input.Count > 0)
            {
                // NOT and CONNECTOR get one horizontal segment on the first input's row, running
                // to this gate's column.
                var first = Input.FirstOrDefault();
                yield return (first,
                    new Rectangle(first.Column, first.Row, Column - first.Column, 0));
            }
            else
            {
                if (Input.Count > 0)
                {
                    // Each factor splits the gate's unit cell evenly; with 3 inputs both are 0.25,
                    // so yi takes the values Row - 0.25, Row and Row + 0.25.
                    var xFactor = 1d / (Input.Count + 1);
                    var yFactor = 1d / (Input.Count + 1);
                    var yi = Row - .5 + yFactor;
                    for (var i = 0; i < Input.Count; i++)
                    {
                        // With 3 inputs xi is 0.25, 0 and 0.25, so the outer inputs bend a quarter
                        // cell further right than the middle one.
                        var xi = Math.Abs(-.5 + (i + 1) * xFactor);
                        // Each input yields three segments forming an elbow: a stub at height yi
                        // ending at Column, a vertical drop at x = Column - 1 + xi, and a
                        // horizontal run from the input's cell to that x.
                        yield return (Input[i], new Rectangle(Column + xi - 1, yi, 1d - xi, 0));

                        // The segment starts at the smaller of yi and the input's row, so its
                        // height is always non-negative.
                        yield return (Input[i], new Rectangle(Column + xi - 1, Input[i].Row > yi ? yi : Input[i].Row,
                            0, Math.Abs(yi - Input[i].Row)));

                        yield return (Input[i], new Rectangle(Input[i].Column, Input[i].Row,
                            (Column - Input[i].Column - 1) + xi, 0));

                        yi += yFactor;
                    }
                }
            }
        }

        /// <summary>
        /// Evaluate result.
        /// </summary>
        /// <returns></returns>
        private bool GetResult()
        {
            // Any type not matched below returns true.
            bool value = true;

            switch (_gateType)
            {
                case GateType.AND:
                    // Aggregate without a seed throws on an empty sequence, so UpdateOutputLine
                    // only calls GetResult when Input has items.
                    value = Input.Select(x => x.OutputValue).Aggregate((x, y) => x && y);
                    break;

                case GateType.OR:
                    value = Input.Select(x => x.OutputValue).Aggregate((x, y) => x || y);
                    break;

                case GateType.NOT:
                    // NOT reads only the first input and ignores any others.
                    value = !Input.FirstOrDefault().OutputValue;
                    break;

                case GateType.NAND:
                    value = !(Input.Select(x => x.OutputValue).Aggregate((x, y) => x && y));
                    break;

                case GateType.NOR:
                    value = !(Input.Select(x => x.OutputValue).Aggregate((x, y) => x || y));
                    break;

                case GateType.XOR:
                    // Folding XOR pairwise yields true when an odd number of inputs are true; for
                    // true, true, true it goes true^true = false, then false^true = true.
                    value = Input.Select(x => x.OutputValue).Aggregate((x, y) => (x && !y) || (!x && y));
                    break;

                case GateType.XNOR:
                    value = !(Input.Select(x => x.OutputValue).Aggregate((x, y) => (x && !y) || (!x && y)));
                    break;

                case GateType.JOINT:
                    // JOINT and CONNECTOR pass the first input's value through, or false if the
                    // first entry is null.
                    value = Input.FirstOrDefault()?.OutputValue ?? false;
                    break;

                case GateType.CONNECTOR:
                    value = Input.FirstOrDefault()?.OutputValue ?? false;
                    break;

                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Update gate and child (Output) output line.
        /// </summary>
        public void UpdateOutputLine()
        {
            // A gate with no inputs keeps whatever OutputValue was assigned to it from outside,
            // which lets it act as a source.
            if (Input.Count > 0)
                OutputValue = GetResult();

            if (GateType == GateType.CONNECTOR || GateType == GateType.JOINT)
            {
                // Only JOINT and CONNECTOR shapes carry the state color themselves; the other gate
                // shapes are not recolored.
                bJoint.BackgroundColor = OutputValue ? _onColor : _offColor;
                bConnector.BorderColor = OutputValue ? _onColor : _offColor;
            }

            foreach (var l in Lines)
                l.BackgroundColor = OutputValue ? _onColor : _offColor;

            // Each downstream gate recomputes from the current OutputValue of its own inputs, so
            // this gate's value must be set before the loop runs.
            if (Output != null)
                foreach (var x in Output)
                    x.UpdateOutputLine();
        }

        /// <summary>
        /// Point in which input of child gates are linked with this gate.
        /// </summary>
        public Point OutputPoint
        {
            get
            {
                // NaN coordinates in the layout bounds are treated as 0.
                var layout = AbsoluteLayout.GetLayoutBounds(this);

                var x = (double.IsNaN(layout.X) ? 0 : layout.X) + _width / 2;
                var y = (double.IsNaN(layout.Y) ? 0 : layout.Y) + _height / 2;
                return new Point(x, y);
            }
        }

        /// <summary>
        /// Set border color (Selected state).
        /// </summary>
        /// <param name="color"></param>
        public void SetOutlineColor(Color color)
        {
            _outlineColor = color;

            // Setting both borders covers whichever shape is currently visible.
            bConnector.BorderColor = color;
            bJoint.BorderColor = color;
        }

        public void SetText(string text)
        {
            Text = text;

            bConnectorText.Text = text;
        }

        public void SetGateType(GateType gateType)
        {
            _gateType = gateType;
            // Cleared first so that JOINT and CONNECTOR, which set no label, show empty text.
            gateName.Text = "";
            switch (gateType)
            {
                case GateType.AND:
                    // Only the shape matching gateType is made visible here; the other shapes'
                    // visibility is left unchanged.
                    bAnd.IsVisible = true;
                    gateName.Text = "AND";
                    break;

                case GateType.OR:
                    bOr.IsVisible = true;
                    gateName.Text = "OR";
                    break;

                case GateType.NOT:
                    bNot.IsVisible = true;
                    gateName.Text = "!";
                    break;

                case GateType.NAND:
                    bNand.IsVisible = true;
                    gateName.Text = "NAND";
                    break;

                case GateType.NOR:
                    bNor.IsVisible = true;
                    gateName.Text = "NOR";
                    break;

                case GateType.XOR:
                    bXor.IsVisible = true;
                    gateName.Text = "XOR";
                    break;

                case GateType.XNOR:
                    bXnor.IsVisible = true;
                    gateName.Text = "XNOR";
                    break;

                case GateType.JOINT:
                    bJoint.IsVisible = true;
                    break;

                case GateType.CONNECTOR:
                    bConnector.IsVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Click event, trigger Clicked event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Handlers receive the gate itself, not the sender view.
            Clicked?.Invoke(this);
        }

        public override string ToString()
            => $"{OutputValue} [{Output.FirstOrDefault()?.GateType}] <{Lines.Count}>- ({Row}, {Column}) {Input.Count}, {Text}, {_gateType}";
    }
}
