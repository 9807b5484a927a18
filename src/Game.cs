using System.Collections.Generic;
using UnityEngine;

public enum ESoundType
{
	bright_vote = 0,
	bright_vote_fail = 1,
	diamond = 2
}

public class Game : MonoBehaviour
{
	public static Game instance;

	public static bool debug = true;

	/// <summary>
	/// Indexed by ESoundType.
	/// </summary>
	public AudioClip[] sounds = new AudioClip[]{};

	public List<CategorieInfo> categories = new List<CategorieInfo>();
	public List<QuestionInfo> questions = new List<QuestionInfo>();
	public int categoryId;

	private void Awake()
	{
		// The lobby loaded again brings a second Game, which removes itself.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);

		AdController.Init();
	}

	public static void PlaySound(ESoundType type)
	{
		instance.GetComponent<AudioSource>().PlayOneShot(instance.sounds[(int) type]);
	}
}
