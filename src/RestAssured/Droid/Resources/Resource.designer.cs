namespace RestAssured.Droid
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int content_frame = 0x7f0b0000;
            public const int backImage = 0x7f0b0001;
            public const int item_image_perchase = 0x7f0b0002;
            public const int table_layout_pechase = 0x7f0b0003;
            public const int rate_product = 0x7f0b0004;
            public const int rate_bar = 0x7f0b0005;
            public const int review = 0x7f0b0006;
            public const int write_review = 0x7f0b0007;
            public const int frame_submit_review = 0x7f0b0008;
            public const int login = 0x7f0b0009;
            public const int purchase_list = 0x7f0b000a;
            public const int back_button = 0x7f0b000b;
            public const int mobile = 0x7f0b000c;
            public const int otp = 0x7f0b000d;
            public const int otp_message = 0x7f0b000e;
            public const int resend_otp = 0x7f0b000f;
            public const int login_button = 0x7f0b0010;
            public const int login_text = 0x7f0b0011;
            public const int signup = 0x7f0b0012;
            public const int name = 0x7f0b0013;
            public const int email = 0x7f0b0014;
            public const int signup_button = 0x7f0b0015;
        }

        public partial class Layout
        {
            public const int Main = 0x7f0d0000;
            public const int MyPerchaseDetailFragment = 0x7f0d0001;
            public const int home_layout = 0x7f0d0002;
            public const int login_layout = 0x7f0d0003;
            public const int signup_layout = 0x7f0d0004;
        }
    }
}
