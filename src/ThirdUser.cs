/*
 * Holds one third-party platform user's profile and builds it from a key/value map. Parse fills
 * missing keys with empty strings or 0, and ToString lists the fields one per line.
 */
using System.Collections.Generic;
using System.Text;

//第三方平台用户实体
public class ThirdUser{
	public string id;               //第三方平台ID
    public string name;             //用户昵称
    public string gender;           //用户性别
    public string locale;           //用户地区
    public string avatar;           //用户头像
    public int score;               //排名
    /// <summary>
    /// 解析成实体
    /// </summary>
    /// <returns>The parse.</returns>
    /// <param name="data">Data.</param>
    public static ThirdUser Parse(Dictionary<string, object> data)
    {
        // A null map gives a null user rather than an empty one.
        if (data == null)
            return null;
        var third = new ThirdUser();
        third.id = data.ContainsKey("id") ? data["id"].ToString() : "";
        third.name = data.ContainsKey("name") ? data["name"].ToString() : "";
        third.gender = data.ContainsKey("gender") ? data["gender"].ToString() : "";
        third.locale = data.ContainsKey("locale") ? data["locale"].ToString() : "";
        // A missing or non-numeric score leaves 0, because TryParse writes 0 on failure: "12"
        // gives 12, and "abc" gives 0.
        int.TryParse(data.ContainsKey("score") ? data["score"].ToString() : "0",out third.score);
        // The avatar is read from the key "icon", not "avatar".
        third.avatar = data.ContainsKey("icon") ? data["icon"].ToString() : "";
        return third;
    }

    /// <summary>
    /// Writes one name=value line per field, such as "id=7" then "name=Ann", each ending in a
    /// newline.
    /// </summary>
    public string ToString(){
        StringBuilder stringBuilder = new StringBuilder ();
        stringBuilder.AppendLine ("id=" + id);
        stringBuilder.AppendLine ("name=" + name);
        stringBuilder.AppendLine ("gender=" + gender);
        stringBuilder.AppendLine ("locale=" + locale);
        stringBuilder.AppendLine ("score=" + score);
        stringBuilder.AppendLine ("avatar=" + avatar);
        return stringBuilder.ToString ();
    }
}
