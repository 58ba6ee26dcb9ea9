/*
 * Wraps the club video site's JSON REST endpoints in async methods that return models from
 * evsaza.ApiModels. Every request is a GET through one shared HttpClient, built from BaseUri plus
 * a path and an api_key query value. The JSON reply is parsed into a JObject and read by token
 * path. Most methods catch every exception and return null, false or an empty list instead, so
 * callers see failures only as missing data; GetVideosTest is the exception and lets HTTP and
 * parse errors reach its caller. GetVideo and GetLastFeaturedVideo narrow the list methods down to
 * a single video.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using evsaza.ApiModels;
using System.Linq;
using Newtonsoft.Json;
using System.Threading;
using Plugin.Connectivity;

namespace evsaza
{
    public class ApiService
    {
        private const string API_VERSION = "v1";
        private const string API_KEY = "YOUR_API_KEY";

        /// <summary>
        /// One client is reused for every request; it is created in the constructor and never
        /// replaced.
        /// </summary>
        private HttpClient _client;

        /// <summary>
        /// This is read on every access, so a CLUBTV_URL environment variable set while running
        /// changes all later request URIs; when the variable is unset, the fixed host is used.
        /// Every other URI below is built from this one.
        /// </summary>
        private static string BaseUri => $"{Environment.GetEnvironmentVariable("CLUBTV_URL") ?? "https://clubtv.example"}/wp-json/clubtv/{API_VERSION}";
        private static string VideosUri => $"{BaseUri}/videos";
        private static string CategoriesUri => $"{BaseUri}/categories";
        private static string LatestFixtureUri => $"{BaseUri}/fixtures/latest";
        private static string NextFixtureUri => $"{BaseUri}/fixtures/next";
        private static string FixtureImageUri => $"{BaseUri}/fixtures/image";
        /// <summary>
        /// Login and watch checks share this same users/customers base and differ only in the path
        /// each method appends.
        /// </summary>
        private static string UserLoginUri => $"{BaseUri}/users/customers";
        private static string UserCanWatchUri => $"{BaseUri}/users/customers";

        public ApiService()
        {
            _client = new HttpClient();
        }

        /// <summary>
        /// Reports device connectivity from the Connectivity plugin; it does not contact the API.
        /// </summary>
        public bool ApiConnectionAvailable()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        public async Task<string> LogInUser(string email, string password)
        {
            try
            {
                // Credentials are sent as escaped query values, and a null email or password
                // becomes an empty value rather than throwing. The status code is not checked, so
                // an error body is parsed too and affects the result only through whether it has
                // user.id.
                string uri = UserLoginUri + "/auth?email=" + Uri.EscapeDataString(email ?? string.Empty) + "&password=" + Uri.EscapeDataString(password ?? string.Empty) + "&api_key=" + API_KEY;
                var response = await _client.GetAsync(uri);
                string jsonResponse = await response.Content.ReadAsStringAsync();
                JObject o = JObject.Parse(jsonResponse);
                // Returns the user id as a string when the reply has user.id; a missing token, a
                // non-JSON body or a network failure all end in null.
                if (o.SelectToken("user.id") != null)
                {
                    return o.SelectToken("user.id").ToString();
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Fetches one video by passing take 1 and skip index to GetVideos; for index 5 the query
        /// holds take=1&amp;skip=5. An empty result, which includes any failure inside GetVideos,
        /// returns null.
        /// </summary>
        public async Task<Video> GetVideo(CancellationToken cancellationToken, int index, Category[] categories = null, bool freeOnly = false, string search = null, int? take = null, int? viewableBy = null)
        {
            List<Video> vids = await GetVideos(cancellationToken, categories, freeOnly, search, 1, index, viewableBy);

            if (vids.Count == 0) { return null; }

            return vids[0];
        }

        public async Task<bool> CanWatch(int videoId, int userId)
        {
            try
            {
                string uri = UserCanWatchUri + "/" + userId + "/can-watch/" + videoId + "?api_key=" + API_KEY;
                var response = await _client.GetAsync(uri);
                string jsonResponse = await response.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(jsonResponse);
                // SelectToken returns null when canViewVideo is absent, so ToObject then throws
                // and the catch turns that into false, the same answer a network failure gives.
                return json.SelectToken("canViewVideo").ToObject<bool>();
            }
            catch (Exception)
            {

            }

            return false;
        }

        public async Task<Video> GetVideoTest(int index)
        {
            Video video = null;
            try
            {
                // The video id goes in the path and data.video is read; a non-success status
                // throws in EnsureSuccessStatusCode, and the method returns null.
                string uri = VideosUri + "/" + index + "?api_key=" + API_KEY;
                HttpResponseMessage message = await _client.GetAsync(uri);
                message.EnsureSuccessStatusCode();
                var response = await message.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(response);
                video = json.SelectToken("data.video").ToObject<Video>();
            }
            catch (Exception)
            {

            }
            return video;
        }

        public async Task<string> GetFixtureImage()
        {
            string imageUrl = null;
            try
            {
                string uri = FixtureImageUri + "?api_key=" + API_KEY;
                HttpResponseMessage message = await _client.GetAsync(uri);
                message.EnsureSuccessStatusCode();
                var response = await message.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(response);
                // Returns the string at data.url, or null on any failure.
                imageUrl = json.SelectToken("data.url").ToObject<string>();
            }
            catch (Exception)
            {

            }
            return imageUrl;
        }

        public async Task<Fixture> GetLatestFixture()
        {
            Fixture fixture = null;
            try
            {
                string uri = LatestFixtureUri + "?api_key=" + API_KEY;
                HttpResponseMessage message = await _client.GetAsync(uri);
                message.EnsureSuccessStatusCode();
                var response = await message.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(response);
                // The whole data object is read as a Fixture; the result is null on a non-success
                // status, bad JSON or a network failure.
                fixture = json.SelectToken("data").ToObject<Fixture>();
            }
            catch (Exception)
            {

            }
            return fixture;
        }

        public async Task<Fixture> GetNextFixture()
        {
            Fixture fixture = null;
            try
            {
                string uri = NextFixtureUri + "?api_key=" + API_KEY;
                HttpResponseMessage message = await _client.GetAsync(uri);
                message.EnsureSuccessStatusCode();
                var response = await message.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(response);
                // Same shape as GetLatestFixture, against the next-fixture endpoint.
                fixture = json.SelectToken("data").ToObject<Fixture>();
            }
            catch (Exception)
            {

            }
            return fixture;
        }

        public async Task<Video> GetLastFeaturedVideo()
        {
            try
            {
                // Asks for page 1 of FEATURES with 8 per page and takes the first video; an empty
                // list throws on [0], and that, like any HTTP error from GetVideosTest, yields
                // null.
                return (await App.ApiService.GetVideosTest("FEATURES", 1, 8))[0];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds an offset/per_page query, filters on the server by category id for known names,
        /// then filters again locally by name. It has no outer catch, so a failed request or a
        /// reply without data throws to the caller.
        /// </summary>
        public async Task<List<Video>> GetVideosTest(string category, int page, int numOfVids)
        {
            List<Video> videos = null;

            string uri = VideosUri + "?api_key=" + API_KEY;
            // Upper-casing lets the switch match any casing; names outside the switch, such as
            // MOST RECENT, keep categoryId 0 and send no category filter.
            string cat = category.ToUpper();

            // Set API category ID
            int categoryId = 0;
            int maxMostRecent = 12;
            int vidsPerPage = numOfVids;
            switch (cat)
            {
                case "CLASSIC":
                    categoryId = Category.Classic.Id;
                    break;
                case "COMPETITIONS":
                    categoryId = Category.Competitions.Id;
                    break;
                case "FEATURES":
                    categoryId = Category.Features.Id;
                    break;
                case "INTERVIEWS":
                    categoryId = Category.Interviews.Id;
                    break;
                case "MATCHES":
                    categoryId = Category.Matches.Id;
                    break;
                case "LIVE":
                    categoryId = Category.Live.Id;
                    break;
                case "YOUTH":
                    categoryId = Category.Youth.Id;
                    break;
            }

            // Pages are 1-based: page 3 with 8 per page sends offset=16, and page 1 or lower sends
            // no offset.
            if (page > 1)
            {
                uri += "&offset=" + ((page - 1) * vidsPerPage);
            }
            uri += "&per_page=" + vidsPerPage;
            if (categoryId > 0)
            {
                uri += "&categories[]=" + categoryId;
            }

            HttpResponseMessage message = await _client.GetAsync(uri);
            message.EnsureSuccessStatusCode();
            var response = await message.Content.ReadAsStringAsync();
            JObject json = JObject.Parse(response);

            var dataItems = json["data"].Children().ToList();

            // Add result data to list
            videos = new List<Video>();

            int mostRecentCount = 0;
            foreach (var item in dataItems)
            {
                // The try is per item, so a video that fails to deserialize or has no categories
                // is skipped rather than ending the loop.
                try
                {
                    Video video = item.ToObject<Video>();

                    // MOST RECENT keeps the first 12 items of the unfiltered reply in server order
                    // and drops the rest.
                    if (category.ToUpper().Equals("MOST RECENT"))       //Add up to 12 videos of all categories
                    {
                        if (mostRecentCount < maxMostRecent)
                        {
                            mostRecentCount++;
                            videos.Add(video);
                            continue;
                        }

                        continue;
                    }

                    // MORE always yields an empty list, though the request has already been made.
                    if (category.ToUpper().Equals("MORE"))
                    {
                        continue;     
                    }

                    // Only the first category of each video is compared, case-insensitively, so a
                    // video whose matching category is not first is left out.
                    if (video.Categories[0].Name.ToUpper().Equals(category.ToUpper()))  //Other categories (titled properly by api)
                    {
                        videos.Add(video);
                    }

                }
                catch (Exception ex) { }
            }

            return videos;
        }

        /// <summary>
        /// Each optional filter adds one name=value&amp; pair, and api_key closes the query;
        /// categories with ids 3 and 5 plus take 2 give
        /// ?categories[]=3&amp;categories[]=5&amp;take=2&amp;api_key=... Null arguments add
        /// nothing, and neither does an empty categories array.
        /// </summary>
        public async Task<List<Video>> GetVideos(CancellationToken cancellationToken, Category[] categories = null, bool freeOnly = false, string search = null, int? take = null, int? skip = null, int? viewableBy = null)
        {
            List<Video> videos = new List<Video>();

            try
            {
                string uri = VideosUri;
                string query = "?";
                string categoryParams = string.Empty;

                if (categories is object)
                {
                    foreach (Category category in categories)
                    {
                        categoryParams += $"categories[]={category.Id}&";
                    }
                }

                if (freeOnly)
                {
                    categoryParams += $"free-only=true&";
                }

                if (search is object)
                {
                    categoryParams += $"s={search}&";
                }

                if (take is object)
                {
                    categoryParams += $"take={take.Value}&";
                }

                if (skip is object)
                {
                    categoryParams += $"skip={skip.Value}&";
                }

                if (viewableBy is object)
                {
                    categoryParams += $"viewable-by={viewableBy.Value}&";
                }

                query += categoryParams;

                uri += query + "api_key=" + API_KEY;

                // Cancelling the token surfaces as an exception that the catch absorbs, so a
                // cancelled call returns an empty list rather than throwing.
                HttpResponseMessage message = await _client.GetAsync(uri, cancellationToken);
                message.EnsureSuccessStatusCode();
                var response = await message.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(response);

                // A reply without data leaves the list empty, and an item that fails to
                // deserialize stops the loop, leaving only the videos added before it.
                var dataItems = json["data"].Children().ToList();

                foreach (var item in dataItems)
                {
                    Video video = item.ToObject<Video>();
                    videos.Add(video);
                }
            }
            catch (Exception)
            {

            }
            return videos;
        }

        public async Task<List<Category>> GetCategories()
        {
            // Stays null when the request, status check or parse fails before the list is created,
            // so callers can tell that failure apart from an empty category list.
            List<Category> categories = null;
            try
            {
                HttpResponseMessage message = await _client.GetAsync(CategoriesUri + "?api_key=" + API_KEY);
                message.EnsureSuccessStatusCode();
                var response = await message.Content.ReadAsStringAsync();
                JObject json = JObject.Parse(response);

                var dataItems = json["data"].Children().ToList();

                categories = new List<Category>();

                foreach (var item in dataItems)
                {
                    Category category = item.ToObject<Category>();
                    categories.Add(category);
                }
            }

            catch (Exception)
            {

            }

            return categories;
        }
    }
}
