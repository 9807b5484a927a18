/*
 * Holds one category parsed from a server JSON object; the three award values come from an
 * optional nested "awards" object and stay 0 when it is absent.
 */
using UnityEngine;

public class CategorieInfo
{
	public int id;
	public string name;
	public string imageUrl;
	public int award1;
	public int award2;
	public int award3;

	public CategorieInfo(JSON json)
	{
		id = json.ToInt("id");
		name = json.ToString("name");
		imageUrl = json.ToString("image_url");
        if (json.fields.ContainsKey("awards"))
        {
            JSON awards = json.ToJSON("awards");

            award1 = awards.ToInt("award1");
            award2 = awards.ToInt("award2");
            award3 = awards.ToInt("award3");
        }
	}
}
