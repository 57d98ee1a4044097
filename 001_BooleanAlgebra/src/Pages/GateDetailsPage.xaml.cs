/*
 * Shows one gate's details by matching the icon type to a gate type by name, turning that gate's
 * expression into data through the core service, and filling KMap and TruthTable from it before
 * binding the gate data. The constructor fills the page for AND, and Load refills it only when
 * IconType has changed.
 */
using BooleanAlgebra.Controls;
using BooleanAlgebra.Controls.Gates;
using BooleanAlgebra.Data;
using BooleanAlgebra.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GateDetailsPage : ContentView, IPage
    {
        public bool Editable { get; set; } = false;

        public bool CanMaximized { get; set; } = false;

        /// <summary>
        /// Type last populated; Load compares it with IconType to skip repeated work.
        /// </summary>
        private IconTypes _iconType = IconTypes.AND;

        #region "Constructor"
        public GateDetailsPage()
        {
            InitializeComponent();

            // Not awaited, so the constructor returns before population finishes.
            Populate().ConfigureAwait(false);
        }

        #endregion

        #region "Properties"

        public IconTypes IconType { get; set; } = IconTypes.AND;

        #endregion

        #region "Methods"

        public async Task Load()
        {
            if(_iconType != IconType)
            {
                _iconType = IconType;
                await Populate();
            }
        }

        private async Task Populate()
        {
            // Enum.Parse throws if the icon type's name matches no GateType member.
            GateType gt = (GateType)Enum.Parse(typeof(GateType), _iconType.ToString());
            var data = GateData.Get(gt);
            var gData = CoreService.GetGateDetailsData(data.Expression);

            await KMap.Update(gData.Item1, gData.Item2, gData.Item3);
            TruthTable.Update(gData.Item1);

            this.BindingContext = data;
        }

        #endregion
    }
}
