// Stand-in for Mono.Android's Android.Views and Android.Widget, and for FFImageLoading: views inflated from
// the app's layout XML, clicks, touches, toasts and images loaded over HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using FFImageLoading.Views;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class MotionEvent
    {
        /// <summary>On a RatingBar, X counts stars.</summary>
        public MotionEvent(float x) => X = x;
        public float X { get; }
    }

    public class View
    {
        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        IOnTouchListener touchListener;

        public View(Context context) => Context = context;
        public Context Context { get; }
        public ViewGroup Parent { get; internal set; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1;
        public int[] Padding { get; private set; } = new int[4];
        public event EventHandler Click;

        /// <summary>False when the view has no click handler, so the tap goes to its parent.</summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
        public bool DispatchTouchEvent(MotionEvent e) => touchListener?.OnTouch(this, e) == true || OnTouchEvent(e);
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual View FindViewById(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public List<View> Children { get; } = new List<View>();
        public void AddView(View child) => AddView(child, Children.Count);
        public void RemoveAllViews() => Children.Clear();

        public void AddView(View child, int index)
        {
            child.Parent = this;
            Children.Insert(index, child);
        }

        public override View FindViewById(int id) =>
            base.FindViewById(id) ?? Children.Select(child => child.FindViewById(id)).FirstOrDefault(view => view != null);
    }

    /// <summary>Builds views from the app's embedded layout XML, its ids from the app's Resource class.</summary>
    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        public LayoutInflater(Context context) => this.context = context;

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            Assembly app = context.GetType().Assembly;
            Type r = app.GetTypes().First(type => type.Name == "Resource");
            string name = r.GetNestedType("Layout").GetFields().First(f => (int)f.GetValue(null) == resource).Name;
            View view = Build(XElement.Load(app.GetManifestResourceStream(name + ".xml")), r.GetNestedType("Id"));
            if (attachToRoot)
            {
                root.AddView(view);
            }
            return view;
        }

        View Build(XElement element, Type ids)
        {
            string type = element.Name.LocalName;
            var view = (View)Activator.CreateInstance(GetType().Assembly.GetType(type.Contains('.') ? type : "Android.Widget." + type), context);
            string id = (string)element.Attribute(android + "id");
            if (id != null)
            {
                view.Id = (int)ids.GetField(id.Substring(id.IndexOf('/') + 1)).GetValue(null);
            }
            if (view is Android.Widget.TextView text)
            {
                text.Text = (string)element.Attribute(android + "text") ?? "";
            }
            view.Visibility = Enum.Parse<ViewStates>((string)element.Attribute(android + "visibility") ?? "visible", true);
            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child, ids));
            }
            return view;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; } = "";
        public float TextSize { get; set; }
        public ColorStateList TextColors { get; private set; }
        public int Width { get; private set; }
        public void SetTextColor(ColorStateList colors) => TextColors = colors;
        public void SetWidth(int pixels) => Width = pixels;
    }

    public class EditText : TextView { public EditText(Context context) : base(context) { } }
    public class ImageView : View { public ImageView(Context context) : base(context) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
    public class TableLayout : ViewGroup { public TableLayout(Context context) : base(context) { } }
    public class TableRow : ViewGroup { public TableRow(Context context) : base(context) { } }

    public class RatingBar : View
    {
        public RatingBar(Context context) : base(context) { }
        public int Progress { get; set; }
        public int NumStars { get; set; } = 5;

        public override bool OnTouchEvent(MotionEvent e)
        {
            Progress = Math.Clamp((int)Math.Ceiling(e.X), 0, NumStars);
            return true;
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        /// <summary>Every text shown, for the host to read.</summary>
        public static List<string> Shown { get; } = new List<string>();
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show()
        {
            Console.WriteLine("toast: " + text);
            Shown.Add(text);
        }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();
        public TaskParameter LoadUrl(string url) => new TaskParameter(url);
    }

    public class TaskParameter
    {
        static readonly HttpClient http = new HttpClient();
        readonly string url;
        int retries, delay, width, height;

        internal TaskParameter(string url) => this.url = url;

        public TaskParameter Retry(int times, int delayMs)
        {
            retries = times;
            delay = delayMs;
            return this;
        }

        public TaskParameter DownSample(int width, int height)
        {
            this.width = width;
            this.height = height;
            return this;
        }

        /// <summary>Fetches the image in the background; a load that fails every try leaves the view empty.</summary>
        public async void Into(ImageViewAsync view)
        {
            for (int attempt = 0; attempt <= retries; attempt++)
            {
                try
                {
                    view.Image = await http.GetByteArrayAsync(url);
                    view.Url = url;
                    view.Size = (width, height);
                    return;
                }
                catch (Exception)
                {
                    await Task.Delay(delay);
                }
            }
        }
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : Android.Widget.ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }
        public byte[] Image { get; internal set; }
        public string Url { get; internal set; }
        public (int, int) Size { get; internal set; }
    }
}
