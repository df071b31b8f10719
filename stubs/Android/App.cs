// Stand-in for Mono.Android's Android.App: activities, fragments and their lifecycles, run at once.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Activity()
        {
            FragmentManager = new FragmentManager(this);
            LayoutInflater = new LayoutInflater(this);
        }

        public FragmentManager FragmentManager { get; }
        public LayoutInflater LayoutInflater { get; }
        /// <summary>The view that SetContentView inflated, which the host shows.</summary>
        public View ContentView { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnDestroy() { }

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null, false);
        public View FindViewById(int id) => ContentView?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    /// <summary>How the host drives an activity, as Android's own test host does.</summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);
        public void CallActivityOnDestroy(Activity activity) => activity.OnDestroy();

        public void CallActivityOnResume(Activity activity)
        {
            activity.OnResume();
            activity.FragmentManager.Dispatch(true);
        }

        public void CallActivityOnPause(Activity activity)
        {
            activity.FragmentManager.Dispatch(false);
            activity.OnPause();
        }
    }

    public class Fragment
    {
        public Activity Activity { get; internal set; }
        public Bundle Arguments { get; set; }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public virtual void OnPause() { }
    }

    public class FragmentManager
    {
        readonly Activity activity;
        readonly Dictionary<int, Fragment> added = new Dictionary<int, Fragment>();
        readonly Stack<(int, Fragment)> backStack = new Stack<(int, Fragment)>();
        bool resumed;

        internal FragmentManager(Activity activity) => this.activity = activity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>Puts back the fragment that the last back-stack transaction replaced.</summary>
        public void PopBackStack()
        {
            if (backStack.Count == 0)
            {
                return;
            }
            var (containerId, replaced) = backStack.Pop();
            Put(containerId, replaced, false);
        }

        internal void Replace(int containerId, Fragment fragment, bool addToBackStack)
        {
            if (addToBackStack)
            {
                added.TryGetValue(containerId, out Fragment replaced);
                backStack.Push((containerId, replaced));
            }
            Put(containerId, fragment, true);
        }

        void Put(int containerId, Fragment fragment, bool create)
        {
            var container = (ViewGroup)activity.FindViewById(containerId);
            if (resumed && added.TryGetValue(containerId, out Fragment old))
            {
                old?.OnPause();
            }
            container.RemoveAllViews();
            added[containerId] = fragment;
            if (fragment == null)
            {
                return;
            }
            fragment.Activity = activity;
            if (create)
            {
                fragment.OnCreate(null);
            }
            container.AddView(fragment.OnCreateView(activity.LayoutInflater, container, null));
            if (resumed)
            {
                fragment.OnResume();
            }
        }

        internal void Dispatch(bool resume)
        {
            resumed = resume;
            foreach (Fragment fragment in added.Values)
            {
                if (resume) fragment?.OnResume(); else fragment?.OnPause();
            }
        }
    }

    public class FragmentTransaction
    {
        readonly FragmentManager manager;
        int containerId;
        Fragment fragment;
        bool addToBackStack;

        internal FragmentTransaction(FragmentManager manager) => this.manager = manager;

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            containerId = containerViewId;
            this.fragment = fragment;
            return this;
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            addToBackStack = true;
            return this;
        }

        public int Commit()
        {
            manager.Replace(containerId, fragment, addToBackStack);
            return 0;
        }
    }

    public class ProgressDialog
    {
        public ProgressDialog(Context context) { }
        public bool Indeterminate { get; set; }
        public bool IsShowing { get; private set; }
        public void SetMessage(string message) { }
        public void SetCancelable(bool flag) { }
        public void Show() => IsShowing = true;
        public void Dismiss() => IsShowing = false;
    }
}
