// Stand-in for the AdMob ad component (AdmobManager): it shows no ad, and writes a line for each interstitial the game asks for.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
	public void ShowInterstitialAd()
	{
		System.Console.WriteLine("[interstitial ad]");
	}
}
