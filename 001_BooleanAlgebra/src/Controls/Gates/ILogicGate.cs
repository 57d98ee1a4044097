/*
 * Describes a gate as a node placed by row and column, linked to other gates through Input and
 * Output, with an output value, point, text and attached views.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BooleanAlgebra.Controls.Gates
{
	public interface ILogicGate
	{
		Point OutputPoint { get; }

		bool OutputValue { get; set; }

		string Text { get; }

		GateType GateType { get; }

		int Row { get; set; }

		int Column { get; set; }

		List<ILogicGate> Output { get; set; }

		ObservableCollection<ILogicGate> Input { get; set; }

		List<View> Lines { get; set; }

		void UpdateOutputLine();
	}
}
