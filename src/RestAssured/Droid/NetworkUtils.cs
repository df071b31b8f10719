using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RestAssured.Droid
{
    /// <summary>
    /// The backend calls: each posts its fields form-encoded to BaseUrl + a path and reads the JSON
    /// answer into the model. A failed call gives null.
    /// </summary>
    public class NetworkUtils
    {
        private static NetworkUtils instance;
        public static NetworkUtils NetworkUtilInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NetworkUtils();
                }
                return instance;
            }
        }

        static readonly HttpClient client = new HttpClient();

        public string BaseUrl { get; set; } = "http://localhost:5000/";

        public Task<OTPModel> getOTPData(string mobile)
        {
            return post<OTPModel>("otp", "mobile", mobile);
        }

        // Values come in this order: mobile, otp.
        public Task<LoginModel> getLoginData(List<string> list)
        {
            return post<LoginModel>("login", "mobile", list[0], "otp", list[1]);
        }

        // Values come in this order: name, email, mobile.
        public Task<LoginModel> signUp(List<string> list)
        {
            return post<LoginModel>("signup", "name", list[0], "email", list[1], "mobile", list[2]);
        }

        public Task<MyPerchaseModel> myPerchase(string userid)
        {
            return post<MyPerchaseModel>("mypurchase", "userid", userid);
        }

        // Values come in this order: user id, product id, star count, review text.
        public Task<RatingModel> RatingCall(List<string> list)
        {
            return post<RatingModel>("rating", "userid", list[0], "productid", list[1], "rating", list[2], "review", list[3]);
        }

        async Task<T> post<T>(string path, params string[] nameValues)
        {
            var fields = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                fields.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            }
            try
            {
                HttpResponseMessage response = await client.PostAsync(BaseUrl + path, new FormUrlEncodedContent(fields));
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
