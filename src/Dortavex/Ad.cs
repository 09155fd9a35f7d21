using System;
using LitJson;

namespace Dortavex {
    /// <summary>
    /// An ad as the server sends it; its JSON form names the kind in "type", which chooses the class.
    /// </summary>
    public abstract class Ad {
        public Ad() {}

        public AdType type { get; set; }
        public string destination { get; set; }
        public int width { get; set; }
        public int height { get; set; }

        public AdType getAdType() {
            return this.type;
        }

        public abstract Uri getMediaUri();

        public static Ad JsonToAd(JsonData json) {
            return JsonToAd(json.ToJson());
        }

        public static Ad JsonToAd(string json) {
            AdType type = (AdType)(int)JsonMapper.ToObject(json)["type"];
            return (Ad)JsonMapper.ToObject(json, Type.GetType(typeof(Ad).Namespace + "." + type));
        }

        public static string ToJsonString(Ad ad) {
            return JsonMapper.ToJson(ad);
        }
    }
}
