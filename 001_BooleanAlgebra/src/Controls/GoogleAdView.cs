/*
 * Declares a Xamarin.Forms view type that adds no members of its own.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BooleanAlgebra.Controls {
	public class GoogleAdView: View {}
}
