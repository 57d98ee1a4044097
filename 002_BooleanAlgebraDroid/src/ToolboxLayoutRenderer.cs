/*
 * Android renderer that backs ToolboxLayout with a native GridView styled with the toolbox
 * background drawable.
 */
using Android.Widget;
using Android.Graphics;
using BooleanAlgebra.Controls.Renderer;
using BooleanAlgebra.Droid;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Color = Android.Graphics.Color;


[assembly: ExportRenderer(typeof(ToolboxLayout), typeof(ToolboxLayoutRenderer))]
namespace BooleanAlgebra.Droid {
    public class ToolboxLayoutRenderer : ViewRenderer<ToolboxLayout, GridView> {
        public ToolboxLayoutRenderer(Android.Content.Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ToolboxLayout> e) {
            base.OnElementChanged(e);

            GridView gridView = Control;

            // Creates the GridView only when none exists yet, so repeated OnElementChanged calls
            // reuse one native control.
            if (Control == null) {
                gridView = new GridView(Context);
                SetNativeControl(gridView);
            }

            // NewElement is null on detach, so the background is applied only for an attached
            // element.
            if (e.NewElement != null) {
                gridView.SetBackgroundResource(Resource.Drawable.Toolbox_Background);
            }
        }
    }
}
