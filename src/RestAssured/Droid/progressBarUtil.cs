/*
 * Wraps one shared Android ProgressDialog as an indeterminate, cancelable loading spinner.
 * CreateLoader must run first to bind the dialog to an activity. Until then, Show and Dismiss
 * quietly do nothing, and DestroyLoader dismisses and clears the dialog.
 */
using System;
using Android.App;

namespace RestAssured.Droid
{
    public class progressBarUtil
    {
        private static progressBarUtil instance;
        public static progressBarUtil Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new progressBarUtil();
                }
                return instance;
            }
        }

        /// <summary>
        /// Static, so every instance, including any made through the public constructor, shares
        /// this one dialog.
        /// </summary>
        static ProgressDialog progress;

        public progressBarUtil() { }

        public void CreateLoader(MainActivity mainActivity)
        {
            progress = new ProgressDialog(mainActivity);
            progress.Indeterminate = true;
            progress.SetMessage("Please Wait...");
            progress.SetCancelable(true);
        }

        public void DestroyLoader()
        {
            // Dismisses a dialog still showing, then drops the reference.
            Dismiss();
            progress = null;
        }

        public void Show()
        {
            // Any exception thrown while showing is caught and ignored, so a failed show surfaces
            // no error.
            try
            {
                if(progress == null)
                {
                    return;
                }
                progress.Show();

            }catch(Exception){}

        }

        public void Dismiss()
        {
            if(progress == null)
            {
                return;
            }
            progress.Dismiss();
        }
    }
}
