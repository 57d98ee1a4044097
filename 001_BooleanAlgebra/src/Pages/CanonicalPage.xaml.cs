/*
 * Displays the canonical forms of the current Boolean function from CoreService.BooleanCore:
 * minterm and maxterm index lists plus SOP and POS expressions. Load compares a cached version
 * number with CoreService.Version and rebuilds the labels only when they differ.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CanonicalPage : ContentView, IPage
    {
        public CanonicalPage()
        {
            InitializeComponent();
        }

        public bool Editable { get; set; }

        public bool CanMaximized { get; set; }

        public IconTypes IconType { get; set; } = IconTypes.CANONICAL;

        /// <summary>
        /// Version last rendered; Load skips work while it matches CoreService.Version.
        /// </summary>
        int _version = 0;
        public Task Load()
        {
            if(_version != CoreService.Version)
            {
                _version = CoreService.Version;
                UpdateFromCoreService();
                // The variable count is updated even when the canonical labels are cleared.
                VariableCount.Text = $"({CoreService.BooleanCore.VariableCount})";
            }
            return Task.CompletedTask;
        }

        void UpdateFromCoreService()
        {
            // With zero or one variable, all four canonical labels are blanked.
            if (CoreService.BooleanCore.IsZeroOrOneVariable)
            {
                Minterms.Text = "";
                Maxterms.Text = "";
                SOP.Text = "";
                POS.Text = "";
            }
            else
            {
                // Indices are comma-joined, so minterms 1 and 3 render as "Σ(1, 3)".
                Minterms.Text = $"Σ({string.Join(", ", CoreService.BooleanCore.MinTerms)})";
                Maxterms.Text = $"π({string.Join(", ", CoreService.BooleanCore.MaxTerms)})";
                SOP.Text = CoreService.BooleanCore.SOP;
                POS.Text = CoreService.BooleanCore.POS;
            }
        }
    }
}
