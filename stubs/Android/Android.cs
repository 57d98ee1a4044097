// Stand-in for Android (Mono.Android): only the members that the Android head calls. Starting an
// activity creates it and runs its OnCreate at once, as Android does; the display is a fixed
// 1080 x 1920 phone screen at density 3. The main thread's looper holds work posted to it (an
// await's continuation) until the host lets it run.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            /// <summary>The action bar's up button.</summary>
            public const int Home = 16908332;
        }
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }

    /// <summary>
    /// The main thread's message queue, as the UI's SynchronizationContext: posted work waits in
    /// turn and runs on the thread that lets the looper run, so UI work never runs on two threads.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public static Looper MainLooper { get; } = new Looper();

        public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Stand-in only: runs the queued work, and what it queues, until the time is up; with no
        /// time, only what is queued now and what that queues at once.
        /// </summary>
        public void Loop(TimeSpan time)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                var end = DateTime.UtcNow + time;
                do
                {
                    while (_queue.TryDequeue(out var work))
                    {
                        work.callback(work.state);
                    }
                    if (DateTime.UtcNow < end)
                    {
                        Thread.Sleep(10);
                    }
                }
                while (DateTime.UtcNow < end);
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}

namespace Android.Util
{
    public sealed class DisplayMetrics
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; }
    }
}

namespace Android.Content.Res
{
    public sealed class Resources
    {
        /// <summary>The stand-in phone's screen.</summary>
        public static Resources System { get; } = new Resources();

        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3 };
    }
}

namespace Android.Content
{
    public class Context
    {
        /// <summary>
        /// Creates the activity and runs its OnCreate; it becomes the foreground activity. An
        /// activity marked NoHistory that starts another one is finished.
        /// </summary>
        public void StartActivity(Type type)
        {
            var activity = (App.Activity)Activator.CreateInstance(type);
            App.Activity.Foreground = activity;
            activity.PerformCreate();
            if (this is App.Activity self && type != GetType() && GetType().GetCustomAttribute<App.ActivityAttribute>()?.NoHistory == true)
            {
                self.Finish();
            }
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }
    }

    /// <summary>
    /// The application's context, from which the launcher starts the main activity.
    /// </summary>
    public class Application : Context
    {
    }

    public class Activity : Context
    {
        /// <summary>
        /// Stand-in only: the activity on screen, null once it has finished.
        /// </summary>
        public static Activity Foreground { get; internal set; }

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        internal void PerformCreate() => OnCreate(null);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPause()
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// Ends the activity; the one on screen is paused first, so the app goes to the background.
        /// </summary>
        public void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            if (Foreground == this)
            {
                OnPause();
                Foreground = null;
            }
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 1024
    }

    /// <summary>
    /// The stand-in's window sets no flags, so clearing one leaves nothing to change.
    /// </summary>
    public sealed class Window
    {
        public void ClearFlags(WindowManagerFlags flags)
        {
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>
        /// Stand-in only: the drawable that SetBackgroundResource set.
        /// </summary>
        public int BackgroundResourceId { get; private set; }

        public void SetBackgroundResource(int resid) => BackgroundResourceId = resid;
    }
}

namespace Android.Widget
{
    public class GridView : View
    {
        public GridView(Context context) : base(context)
        {
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        public ActionBar SupportActionBar { get; } = new ActionBar();
    }

    public class ActionBar
    {
        public const int DisplayHomeAsUp = 4;

        public int DisplayOptions { get; set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) =>
            DisplayOptions = showHomeAsUp ? DisplayOptions | DisplayHomeAsUp : DisplayOptions & ~DisplayHomeAsUp;
    }
}
