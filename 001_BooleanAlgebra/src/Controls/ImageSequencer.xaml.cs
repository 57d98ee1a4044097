/*
 * Plays numbered PNG frames as a slideshow. InitImages adds one hidden Image per frame, once.
 * Start shows each frame in turn while hiding the previous one. Stop hides every frame but the
 * first and shows the play button. A run counter lets a newer Start end an older loop.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageSequencer : ContentView
    {
        bool _isStopped = false;
        int _mod;
        int _run;
        public ImageSequencer()
        {
            InitializeComponent();
        }

        public void InitImages(string identifier, int min, int max)
        {
            if(ImageContainer.Children.Count > 0)
            {
                return;
            }
            // Frame indexes wrap modulo max + 1, so the frame after the last is frame 0.
            _mod = max + 1;
            for (int i = min; i <= max; i++)
            {
                var img = new Image { Source = $"{identifier}{i}.png", Opacity = 0.0 };
                ImageContainer.Children.Add(img);
            }
        }

        public async Task Start()
        {
            var i = 0;
            // Ten passes through all frames, e.g. max 4 gives 50 steps.
            var count = 10 * _mod;
            // A newer Start ends this loop, so only one loop changes the frames.
            var run = ++_run;
            _isStopped = false;
            PlayButton.Opacity = 0.0;
            while (!_isStopped && run == _run && count-- > 0)
            {
                (ImageContainer.Children[i - 1 < 0 ? _mod - 1 : i - 1] as Image).Opacity = 0.0;
                var img = ImageContainer.Children[i] as Image;
                img.Opacity = 1.0;
                // The frame is already opaque, so this holds it for the 1000 ms animation.
                await img.FadeTo(1.0, 1000);
                i = ++i % _mod;

            }
            // A superseded run exits without calling Stop, leaving the newer loop's frames alone.
            if (run != _run)
                return;
            PlayButton.Opacity = 1;
            Stop();
        }

        public void Stop()
        {
            _isStopped = true;
            PlayButton.Opacity = 1;
            foreach (var img in ImageContainer.Children)
            {
                img.Opacity = 0.0;
            }
            (ImageContainer.Children[0] as Image).Opacity = 1.0;
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await Start();
        }
    }
}
