/*
 * Shows one purchased item from the cached purchase list: its image, a table of attribute name and
 * value pairs, and either the stored rating and review or a form to submit them. OnCreate picks
 * the item by the position argument set in NewInstance. OnCreateView binds the views and calls
 * printdata, which fills them and builds the table through makeTableRow. Submitting calls
 * callRating, which posts the rating over the network, writes it into the cached entry on success
 * and returns to the previous screen. The fragment reads and writes the shared
 * MyAppUtils.MyAppUtilsInstance.MyPerchase data.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Text;

namespace RestAssured.Droid
{
    public class MyPerchaseDetailFragment : Fragment, View.IOnTouchListener
    {
        ImageViewAsync item_image_perchase;
        TableLayout table_layout_pechase;
        MainActivity mainActivity;
        /// <summary>
        /// Index into MyPerchase.details; it stays 0 when no arguments were supplied.
        /// </summary>
        int position;
        Detail details;
        TextView rate_product;
        TextView review;
        RatingBar rate_bar;
        EditText write_review;
        FrameLayout frame_submit_review;

        public MyPerchaseDetailFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Set here because OnCreate runs before OnCreateView, where the click handlers that
            // use mainActivity are attached.
            mainActivity = (MainActivity)Activity;
            if (Arguments != null)
            {
                position = Arguments.GetInt("position");
            }
            // The item is looked up once, so position must lie within the details list at this
            // point or the indexing throws.
            details = MyAppUtils.MyAppUtilsInstance.MyPerchase.details[position];

        }

        private void printdata()
        {

            ImageService.Instance.LoadUrl(details.Image)
                        .Retry(3, 200)
                        .DownSample(128, 192)
                        .Into(item_image_perchase);

            // A rating of 0 means not yet rated: the rating bar stays editable, and the review
            // input and submit button are shown.
            if (details.Rating == 0)
            {
                rate_product.Text = "Rate Product";
                review.Visibility = ViewStates.Gone;
                write_review.Visibility = ViewStates.Visible;
                frame_submit_review.Visibility = ViewStates.Visible;
            }
            else
            {
                rate_product.Text = "Your Rating";
                review.Visibility = ViewStates.Visible;
                StringBuilder reviewString = new StringBuilder();
                if (!string.IsNullOrEmpty(details.Review))
                {
                    // Stored reviews use '^' as a line separator, so "Great^Fast delivery" is
                    // shown as two lines.
                    var reviewArray = details.Review.Split('^');
                    for (var i = 0; i < reviewArray.Count(); i++)
                    {
                        if (i == 0)
                        {
                            reviewString.Append(reviewArray[i]);
                        }
                        else
                        {
                            reviewString.AppendLine();
                            reviewString.Append(reviewArray[i]);

                        }

                    }
                }
                review.Text = reviewString.ToString();
                rate_bar.Progress = details.Rating;
                // OnTouch consumes every touch, so an existing rating cannot be changed.
                rate_bar.SetOnTouchListener(this);
                write_review.Visibility = ViewStates.Gone;
                frame_submit_review.Visibility = ViewStates.Gone;
            }
            makeTableRow();

        }

        /// <summary>
        /// Returning true marks each touch as handled, which keeps the rating bar from reacting.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e) { return true; }

        /// <summary>
        /// Stores position in the arguments bundle so OnCreate can read it, including when Android
        /// recreates the fragment from its saved arguments.
        /// </summary>
        public static MyPerchaseDetailFragment NewInstance(int position)
        {
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            return new MyPerchaseDetailFragment { Arguments = bundle };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MyPerchaseDetailFragment, container, false);
            item_image_perchase = view.FindViewById<ImageViewAsync>(Resource.Id.item_image_perchase);
            var back_image = view.FindViewById<ImageView>(Resource.Id.backImage);
            back_image.Click += delegate { mainActivity.goBack(); };

            table_layout_pechase = view.FindViewById<TableLayout>(Resource.Id.table_layout_pechase);
            rate_product = view.FindViewById<TextView>(Resource.Id.rate_product);
            review = view.FindViewById<TextView>(Resource.Id.review);
            rate_bar = view.FindViewById<RatingBar>(Resource.Id.rate_bar);
            frame_submit_review = view.FindViewById<FrameLayout>(Resource.Id.frame_submit_review);
            write_review = view.FindViewById<EditText>(Resource.Id.write_review);

            frame_submit_review.Click += delegate { callRating(); };

            printdata();

            return view;
        }

        /// <summary>
        /// Builds one row per '^'-separated column, preceded by a "name" row that holds the product
        /// name. For ColumnName "Size^Color" and Value "M^Red", the rows are name/product name,
        /// Size/M and Color/Red. Value must split into at least as many parts as ColumnName, since
        /// value[i] is read for every title.
        /// </summary>
        private void makeTableRow()
        {
            List<string> title = details.ColumnName.Split('^').ToList();
            title.Insert(0, "name");
            List<string> value = details.Value.Split('^').ToList();
            value.Insert(0, details.ProductName);
            for (int i = 0; i < title.Count; i++)
            {
                TextView t_title = new TextView(mainActivity);
                TextView t_value = new TextView(mainActivity);
                TableRow tableRow = new TableRow(mainActivity);
                t_title.TextSize = 15;
                t_title.SetTextColor(ColorStateList.ValueOf(Color.Black));
                t_title.Alpha = .54f;
                t_value.SetTextColor(ColorStateList.ValueOf(Color.Black));
                t_value.SetPadding(20, 0, 0, 0);
                t_value.TextSize = 15;
                t_value.Text = value[i];
                t_value.SetWidth(100);
                t_title.Text = title[i];
                tableRow.AddView(t_title);
                tableRow.AddView(t_value);
                // Inserting at index i places the generated rows ahead of any children already in
                // the layout, in title order.
                table_layout_pechase.AddView(tableRow, i);
            }
        }

        /// <summary>
        /// Checks for connectivity and that a star value was chosen, then sends the rating and
        /// shows a toast with the result.
        /// </summary>
        async void callRating()
        {
           
                RatingModel ratingmodel;
                if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
                {
                    if (rate_bar.Progress > 0)
                    {
                        progressBarUtil.Instance.Show();
                        // The rating call takes these four values in this order: user id, product
                        // id, rating and review text.
                        var ratingValues = new List<string>();
                        ratingValues.Add(MyAppUtils.MyAppUtilsInstance.UserInfo.userid);
                        ratingValues.Add(details.ProductID);
                        ratingValues.Add(rate_bar.Progress.ToString());
                        ratingValues.Add(write_review.Text);
                        ratingmodel = await NetworkUtils.NetworkUtilInstance.RatingCall(ratingValues);

                        // A response with no message counts as success. The cached entry is
                        // updated, so reopening this item shows the submitted rating and review
                        // instead of the form.
                        if (ratingmodel !=null && ratingmodel.message == null )
                        {
                            MyAppUtils.MyAppUtilsInstance.MyPerchase.details[position].Review = write_review.Text;
                            MyAppUtils.MyAppUtilsInstance.MyPerchase.details[position].Rating = rate_bar.Progress;
                            Toast.MakeText(mainActivity, "Thank You for Rating this product.", ToastLength.Long).Show();
                            mainActivity.goBack();

                        }

                        else if(ratingmodel !=null && ratingmodel.message != null) 
                        {
                            // A non-null message from the response is shown to the user as is.
                            Toast.MakeText(mainActivity, ratingmodel.message, ToastLength.Long).Show();
                        }

                        else {
                            // A null response is reported with a generic message.
                            Toast.MakeText(mainActivity, "Something went wrong! Please try after sometimes." , ToastLength.Long).Show();
                        }
                        // Dismiss runs after every response branch, matching the Show call that
                        // only this path makes. The two checks above return early with just a
                        // toast.
                        progressBarUtil.Instance.Dismiss();
                    }
                    else
                    {
                        Toast.MakeText(mainActivity, "Please give rating.", ToastLength.Long).Show();
                    }
                }
                else
                {
                    Toast.MakeText(mainActivity, "Please check Internet Connection", ToastLength.Long).Show();
                }

       

        }

       



        async void callMyPerchase()
        {
           
                MyPerchaseModel myperchasemodel;
                if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
                {
                    
                    myperchasemodel = await NetworkUtils.NetworkUtilInstance.myPerchase(MyAppUtils.MyAppUtilsInstance.UserInfo.userid);
                    if (myperchasemodel !=null )
                    {
                        
                        MyAppUtils.MyAppUtilsInstance.MyPerchase = myperchasemodel;
                        Toast.MakeText(mainActivity, "Thank You for Rating this product.", ToastLength.Long).Show();
                        mainActivity.goBack();

                    }

                   
                    else {
                        Toast.MakeText(mainActivity, "Something went wrong!, Please try again.", ToastLength.Long).Show();
                    }
                    progressBarUtil.Instance.Dismiss();
                }
                else
                {
                    Toast.MakeText(mainActivity, "Please check Internet Connection", ToastLength.Long).Show();
                }

          
        }
    }
}
