/*
 * Requests the category list when the screen wakes, stores it in Game.instance.categories and lays
 * out one cloned row per category. A row click stores its category id, requests that category's
 * questions and, when any arrive, stores them in Game.instance and loads build scene 2. The loader
 * shown in Awake is hidden once the rows are built.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CategoriesScreen : UIBaseScreen
{
	public static bool debug = true;

	public CategoriesItem blankItem;
	public Transform table;

	private bool updateMode;

	[Space(10)]
	public float itemHeight = 268;

	public float itemOffset = 8;

	public override void Awake()
	{
		base.Awake();

		loader.Set(true);

		GameServer.current.Request("quiz/get_categories", OnGetCategories);
	}

	private void OnGetCategories(RequestData req)
	{

		// Unity's overloaded == reports a destroyed object as null, so a response arriving after
		// this screen was destroyed is ignored.
		if (this == null) {
			return;
		}

		if (req.isSuccess && req.Result.fields.ContainsKey("categories"))
		{
			Game.instance.categories = new List<CategorieInfo>();
			JSON[] array = req.Result.ToArray<JSON>("categories");
			foreach(JSON categorie in array)
			{
				Game.instance.categories.Add(new CategorieInfo(categorie));
			}

			FillCategories(Game.instance.categories);
		}
	}

	private void FillCategories(List<CategorieInfo> categories)
	{

		if (this == null) {
			return;
		}

		Vector3 offset = new Vector3(0, 0, 0);
		RectTransform trans = blankItem.transform.GetComponent<RectTransform>();
		Rect rect = trans.rect;
		blankItem.gameObject.SetActive(false);

        foreach (CategorieInfo info in categories)
        {
			GameObject clone = GameObject.Instantiate(blankItem.gameObject);
			clone.transform.SetParent(table);
			clone.transform.localScale = Vector3.one;
			clone.transform.localPosition = offset;
            
            clone.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
            clone.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
            
            clone.SetActive(true);
			CategoriesItem item = clone.GetComponent<CategoriesItem>();
			item.SetInfo(info);

			// With the defaults, rows stack downward 276 units apart (268 + 8); three rows leave
			// offset.y at -828, which becomes the table height below.
			offset.y -= itemHeight + itemOffset;
		}

			table.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Abs(offset.y));

		loader.Set(false);
	}

	public void OnCategoriesClick(Transform sender)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("cat_id", sender.GetComponent<CategoriesItem>().info.id);

		// Kept in Game so the award request on the game screen sends the same cat_id.
		Game.instance.categoryId = sender.GetComponent<CategoriesItem>().info.id;

		GameServer.current.Request("quiz/get_questions", "POST", parameters, OnGetQuestion);
	}

	private void OnGetQuestion(RequestData req)
	{
		if (req.isSuccess)
		{
			JSON[] array = req.Result.ToArray<JSON>("questions");
			List<QuestionInfo> questions = new List<QuestionInfo>();
			int counter = 0;
			foreach(JSON question in array)
			{
				QuestionInfo info = new QuestionInfo(question);
				// Numbers the questions 0, 1, 2 and so on, in server order.
				info.counter = counter++;
				questions.Add(info);	
			}
			Game.instance.questions = questions;
			// An empty list leaves the player on this screen.
			if (questions.Count > 0)
			{
				Application.LoadLevel(2);
			}
		}
	}

	public override void OnBackClick()
	{
		Application.LoadLevel(0);
	}

	public void OnBackPress()
	{
		OnBackClick();
	}
}
