// Stand-in for the game's ad component, which shows ads through an ad service. No ad service is
// reached here: showAd shows nothing and says on the console that an ad was asked for.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public void showAd()
	{
		print("AdsManager stand-in: an ad was asked for; none is shown");
	}
}
