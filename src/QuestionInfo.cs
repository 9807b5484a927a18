/*
 * Holds one question parsed from a server JSON object; the image URL is read from the "image_url"
 * key, and counter is not in the JSON but is set by CategoriesScreen to the question's 0-based
 * position.
 */
using UnityEngine;

public class QuestionInfo
{
	public int counter;
    public int id;
    public string source;
    public string ext_id;
    public string title;
    public string detail_page_url;
    public string large_image_url;
    public string brand;
    public string gender;
    public int category_id;
    public string price;
    public string[] answers;

    public QuestionInfo(JSON json)
    {
        id = json.ToInt("id");
        source = json.ToString("source");
        ext_id = json.ToString("ext_id");
        title = json.ToString("title");
        detail_page_url = json.ToString("detail_page_url");
        large_image_url = json.ToString("image_url");
        brand = json.ToString("brand");
        gender = json.ToString("gender");
        category_id = json.ToInt("category_id");
        price = json.ToString("price");
        answers = json.ToArray<string>("answers");
    }
}
