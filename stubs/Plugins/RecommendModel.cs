// Stand-in for the house-ad (cross-promotion) service that the home page shows. It hands the page two
// blank placeholder images, one for the corner and one for the quit box, and opens the promoted game's link.
using UnityEngine;

public class RecommendModel
{
	public delegate void RefreshHandle(Texture2D recommend1, Texture2D recommend2);

	const string promotedLink = "market://details?id=com.example.promoted";
	static RefreshHandle refresh;

	public static void Init(RefreshHandle handle)
	{
		refresh = handle;
		NextRecommend();
	}

	public static void NextRecommend()
	{
		if (refresh != null) refresh(new Texture2D(120, 120) { name = "recommend/corner" }, new Texture2D(600, 300) { name = "recommend/quit" });
	}

	public static void OpenRecommend()
	{
		Application.OpenURL(promotedLink);
	}
}
