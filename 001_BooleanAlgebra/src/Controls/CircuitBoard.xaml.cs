using BooleanAlgebra.Controls.Gates;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
	/// <summary>
	/// CircuitBoard is a Canvas where a boolean expression can be translated to a circuit diagram with logic gates
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CircuitBoard : ContentView
	{
		/// <summary>
		/// Expression that will be tranlated to a circuit diagram
		/// </summary>
		public string Expression
		{
			get { return (string)GetValue(ExpressionProperty); }
			set { SetValue(ExpressionProperty, value); }
		}
		public static readonly BindableProperty ExpressionProperty =
			BindableProperty.Create(nameof(Expression), typeof(string),
				typeof(CircuitBoard), string.Empty, BindingMode.OneWay, propertyChanged: ExpressionChanged);

		private const int SIZE = 40;

		private const int LINETHICKNESS = 2;

		//Keeps track of all connectors for drawing lines between them, and keep track of the row and column they are currently in
		private List<Tuple<string, LogicGate>> _connectors;

		//Dictionary that keeps track of the toggled value of a connector
		private Dictionary<string, bool> _connectorValues = new Dictionary<string, bool>();

		private int _totalRows;
		private int _totalColumns;


		public CircuitBoard()
		{
			InitializeComponent();
		}

		/// <summary>
		/// On expression change, draw a new logic graph
		/// </summary>
		private static void ExpressionChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var cb = bindable as CircuitBoard;
			if (!string.IsNullOrWhiteSpace(cb.Expression))
			{
				cb.Draw();
			}
		}

		/// <summary>
		/// Draw a new logic graph onto the canvas based on the current expression
		/// </summary>
		private void Draw()
		{
			//Clear the canvas
			ClearCanvas();

			DrawPanel.Opacity = 0; //Fade the gates onto the screen

			Device.BeginInvokeOnMainThread(() =>
			{

				//Creates a logic graph based on the expression
				var graph = CreateGraph();

				//Draws the logic graph onto the canvas
				DrawGraph(graph);

				DrawPanel.FadeTo(1, 500); //Fade the gates onto the screen
			});
		}

		/// <summary>
		/// Draw a logic graph onto the canvas
		/// </summary>
		/// <param name="graph">Logic graph</param>
		private void DrawGraph(List<ILogicGate> graph)
		{
			// Each grid cell is SIZE tall and 1.5 times as wide, so 40 by 60 units.
			int gHeight = SIZE;
			double gWidth = gHeight * 1.5;

			// Two extra rows and columns leave a one-cell margin on each side, since positions are
			// offset by one cell.
			DrawPanel.HeightRequest = gHeight * (_totalRows + 2);
			DrawPanel.WidthRequest = gWidth * (_totalColumns + 2);

			foreach (LogicGate lGate in graph)
			{
				//Set the elements in the center of its row and column
				double xAxis = (lGate.Column + 1) * gWidth;
				double yAxis = (lGate.Row + 1) * gHeight;

				lGate.HeightRequest = gHeight;
				lGate.WidthRequest = gWidth;
				if (lGate.GateType == GateType.CONNECTOR)
				{
					lGate.WidthRequest = gHeight;
					// A connector is square, 40 wide in a 60-wide cell, so shifting it by a
					// quarter height (10) roughly centres it.
					xAxis += gHeight / 4;
					lGate.Clicked += (gate) =>
					{
						// Only input connectors toggle: the output F has inputs, and constants 1
						// and 0 stay fixed.
						if (gate.Input.Count > 0 || gate.Text == "1" || gate.Text == "0") return;
						_connectorValues[gate.Text] = !_connectorValues[gate.Text];
						gate.OutputValue = _connectorValues[gate.Text];
						gate.UpdateOutputLine();
					};
				}
				if (lGate.GateType == GateType.JOINT)
				{
					// A joint is an eighth of a cell (5 units), placed near the cell's right edge
					// at mid-height: x plus 28.75, y plus 17.5.
					lGate.HeightRequest = gHeight/8;
					lGate.WidthRequest = gHeight / 8;
					xAxis += 11.5 * gHeight / 16;
					yAxis += 7 * gHeight / 16d;
				}

				//Draw lines to all its parent
				foreach (var (parent, line) in lGate.GetChildrenLayout())
				{
					//Draw a line from the position of the child to the position of the parent
					var lineElement = new BoxView
					{
						BackgroundColor = Color.Red
					};

					// Line coordinates are in cells and get the same one-cell offset plus half a
					// cell, so wires run through cell centres; a zero width or height becomes a
					// 2-unit stroke.
					AbsoluteLayout.SetLayoutBounds(lineElement, new Rectangle(
						(line.X + 1.5) * gWidth,
						(line.Y + 1.5) * gHeight,
						line.Width == 0 ? LINETHICKNESS : line.Width * gWidth,
						line.Height == 0 ? LINETHICKNESS : line.Height * gHeight));
					// Inserted at the front so later gates draw on top of their wires.
					DrawPanel.Children.Insert(0, lineElement);
					parent.Lines.Add(lineElement);
				}

				//Add the element to the canvas
				DrawPanel.Children.Add(lGate, new Point(xAxis, yAxis));
			}

			// Runs after every gate and line is placed, so each wire starts from the connectors'
			// current values.
			foreach (var gate in graph.Where(g => g.GateType == GateType.CONNECTOR))
				gate.UpdateOutputLine();
		}

		private void DrawGrid(double gWidth, double gHeight)
		{
			// The outer loop walks columns and the inner loop rows; each frame is labelled with its
			// cell index minus the one-cell margin.
			for (int col = 0; col <= _totalColumns + 1; col++)
			{
				for (int row = 0; row <= _totalRows + 1; row++)
				{
					var g = new Frame() { HasShadow = false, BorderColor = Color.Gray };
					g.HeightRequest = gHeight;
					g.WidthRequest = gWidth;
					g.Margin = new Thickness(0);
					g.Padding = new Thickness(0);
					g.CornerRadius = 0;

					g.Content = new Label() { HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Start, Text = $"({row - 1}, {col - 1})", FontSize = 10, TextColor = Color.Gray };

					DrawPanel.Children.Add(g, new Point(col * gWidth, row * gHeight));
				}
			}
		}

		/// <summary>
		/// Create a logic graph from the expression used to draw boolean circuits
		/// </summary>
		private List<ILogicGate> CreateGraph()
		{
			List<ILogicGate> lGraph = new List<ILogicGate>(); //List of all logic gates in the graph

			//Create an array of all unique upper case letters in the expression
			var letters = Expression.Where(x => Char.IsLetterOrDigit(x))
				.Select(x => Char.ToUpper(x)).Distinct()
				.OrderBy(x => x).ToArray();

			_connectors = new List<Tuple<string, LogicGate>>(); //Connectors that are used
			_connectorValues.Clear();
			// Only '+' separates terms; every remaining character of a term is taken as a
			// variable, so spaces inside a term are not expected.
			var terms = Expression.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim()).ToArray(); //Creates the individual terms in the expression that are divided by " + " symbols
			int connectorRow = 0; //Keep track of connectors to vertically align them with all its children
			// Gates go to the right of the connector columns, which take columns 0 to
			// letters.Length - 1.
			int connectorCol = letters.Length; //Keeps track of the spacing and position of each element for right-alignment

			//Used to save space, create lines vertically than diagonally
			int totalCharacters = terms.Sum(x => x.Length); //Number of total characters in all terms summed
			bool hasLower = Expression.Any(x => Char.IsLower(x)); //Check if the expression has lower case letters
			bool isAllSingleChars = terms.All(x => x.Length == 1); //Check if the expression is only one variable (to the power of 1)
			bool isOneLength = Expression == "0" || Expression == "1";

			//Keep track of the total rows and columns needed to show the circuit diagram
			_totalRows = totalCharacters * 2 + 1;

			//Column size is the number of connectors, subtract that by one because array starts counting from 0.
			//The number of rows of OR gates used between all terms
			//If the hasLower = true, 2 extra columns are added for the NOT gate and joint
			//If the terms.Length is more than 1, then the column size is 4 because it is an OR gate and the joint gates between it,
			//If the term's length is only 1, there is no need for an OR gate or joint, column size is just 0
			//If the column size is one then the expression is just a single variable so it only sizes 1
			_totalColumns = letters.Length + 1 + (hasLower ? 2 : 0) + (terms.Length == 1 ? 0 : isAllSingleChars ? 0 : 2) + (isOneLength ? 0 : 2) + 1; //Extra 1 for the empty buffer on the right

			// The OR gate sits two columns left of the output connector, leaving a gap for its
			// wire.
			LogicGate ORGate = new LogicGate() { Column = _totalColumns - 3 };//Global OR gate
			ORGate.SetGateType(GateType.OR);
			LogicGate OUTConnector = new LogicGate() { Column = _totalColumns - 1 };
			OUTConnector.SetGateType(GateType.CONNECTOR);
			OUTConnector.SetText("F");

			//Create connectors for all unique variables in the expression
			for (int i = 0; i < letters.Length; i++)
			{
				var connector = new LogicGate() { Row = 0, Column = i };
				connector.SetGateType(GateType.CONNECTOR);
				connector.SetText($"{ letters[i] }");
				// Only the constant '1' starts true; every variable and '0' starts false.
				connector.OutputValue = (letters[i] == '1');
				lGraph.Add(connector);
				_connectors.Add(Tuple.Create($"{letters[i]}", connector));

				_connectorValues.Add($"{letters[i]}", connector.OutputValue);
			}

			//Create all logic gates needed in the graph
			foreach (var term in terms)
			{
				LogicGate ANDGate = new LogicGate();//Local AND gate
				ANDGate.SetGateType(GateType.AND);

				foreach (var letter in term)
				{
					// Case-insensitive lookup so a lower-case letter reuses its upper-case
					// connector; at this point the list holds only the initial connectors, which
					// come first, so First finds one of those.
					var connector = _connectors.First(x => x.Item1.Equals($"{letter}", StringComparison.CurrentCultureIgnoreCase)).Item2; //Create a new connector for every variable

					//Create an joint gate that is vertically aligned with its child
					var joint = new LogicGate() { Row = connectorRow + 2, Column = connector.Column };
					// Each joint gets its own row two below the previous one, across all terms.
					connectorRow += 2;
					joint.SetGateType(GateType.JOINT);
					joint.SetText($"{letter}".ToUpper());

					//Bind the gates
					connector.Output.Add(joint);
					joint.Input.Add(connector);

					_connectors.Add(Tuple.Create($"{letter}".ToUpper(), joint));

					//Add joint gate into the graph
					lGraph.Add(joint);

					//If the expresion has a lower case letter, then "hasLower" is true
					//If "hasLower" is true, create a NOT gate for the joint to attach to
					hasLower |= letter >= 'a' && letter <= 'z';

					if (letter >= 'a' && letter <= 'z') //If the character is a lower case letter
					{
						//Create a complement gate and vertically align it to its child
						LogicGate complement = new LogicGate() { Row = joint.Row, Column = letters.Length + 1 };
						complement.SetGateType(GateType.NOT);

						//Bind the gates
						joint.Output.Add(complement);
						complement.Input.Add(joint);

						//Add it to the graph
						lGraph.Add(complement);

						//IF the expression only has one variable (Only A)
						if (Expression.Length == 1)
						{
							// A lone single-character expression wires straight to F with no AND
							// or OR.
							complement.Output.Add(OUTConnector);
							OUTConnector.Input.Add(complement);
						}
						else if (term.Length == 1)
						{
							// A one-letter term skips the AND gate and feeds the OR gate directly.
							complement.Output.Add(ORGate);
							ORGate.Input.Add(complement);
						}
						else
						{
							//Bind the complemented child to the ANDGate
							complement.Output.Add(ANDGate);
							ANDGate.Input.Add(complement);
						}


					}
					else
					{
						//IF the expression only has one variable (Only A)
						if (Expression.Length == 1)
						{
							joint.Output.Add(OUTConnector);
							OUTConnector.Input.Add(joint);
						}
						else if (term.Length == 1)
						{
							joint.Output.Add(ORGate);
							ORGate.Input.Add(joint);
						}
						else
						{

							joint.Output.Add(ANDGate);
							ANDGate.Input.Add(joint);
						}
					}

				}

				//Reset the value for next use
				hasLower = false;

				if (term.Length > 1)
				{
					//Set the horizontal and vertical positions of the AND gate
					ANDGate.Column = letters.Length + (ANDGate.Input.Any(x => x.GateType == GateType.NOT) ? 3 : 1);
					// Placed at the integer average row of its inputs, vertically centring it
					// among them.
					ANDGate.Row = (int)ANDGate.Input.Average(x => x.Row);

					//Add it to the graph
					lGraph.Add(ANDGate);

					//Bind the ANDGate to the ORGate
					ANDGate.Output.Add(ORGate);
					ORGate.Input.Add(ANDGate);
				}
			}

			if (Expression.Length > 1)
			{
				// With one term the OR gate is never drawn; its sole input, the term's AND gate or
				// joint, drives F directly.
				if (terms.Count() == 1)
				{
					ORGate.Input[0].Output.Add(OUTConnector);
					OUTConnector.Input.Add(ORGate.Input[0]);
				}
				else
				{
					//Set the vertical positions of the OR gate and add it to the graph
					ORGate.Row = (int)ORGate.Input.Average(x => x.Row);
					lGraph.Add(ORGate);
					ORGate.Output.Add(OUTConnector);
					OUTConnector.Input.Add(ORGate);
				}
			}

			// F takes the row of its source, or row 0 when nothing feeds it.
			OUTConnector.Row = OUTConnector.Input.FirstOrDefault()?.Row ?? 0;

			lGraph.Add(OUTConnector);
			return lGraph;
		}

		/// <summary>
		/// Clear the canvas of all objects
		/// </summary>
		private void ClearCanvas()
		{
			DrawPanel.Children.Clear();
		}

	}
}
