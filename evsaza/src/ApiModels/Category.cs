/*
 * Models a video category as read from JSON, and also provides seven fixed instances that pair an
 * id with a name, gathered in All. Deserialized categories are separate objects from these shared
 * ones. The setters are public, so changing a property on a shared instance changes it everywhere
 * that instance is used.
 */
using Newtonsoft.Json;

namespace evsaza.ApiModels
{
    public class Category
    {
        public static readonly Category Classic = new Category(31, "Classic");
        public static readonly Category Competitions = new Category(30, "Competitions");
        public static readonly Category Features = new Category(28, "Features");
        public static readonly Category Interviews = new Category(27, "Interviews");
        public static readonly Category Live = new Category(32, "Live");
        public static readonly Category Matches = new Category(26, "Matches");
        public static readonly Category Youth = new Category(29, "Youth");

        /// <summary>
        /// Must stay below the seven fields above, because static initializers run in textual order
        /// and moving it up would fill the array with nulls. The array is in alphabetical order,
        /// not id order.
        /// </summary>
        public static readonly Category[] All = new[] { Classic, Competitions, Features, Interviews, Live, Matches, Youth };


        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("parent")]
        public int Parent { get; set; }

        public override string ToString()
        {
            return string.Format("[Category: Id={0}, Name={1}, Count={2}, Parent={3}]", Id, Name, Count, Parent);
        }

        public Category()
        {
        }

        public Category(int id, string name, int count = 0, int parent = 0)
        {
            Id = id;
            Name = name;
            Count = count;
            Parent = parent;
        }
    }
}
