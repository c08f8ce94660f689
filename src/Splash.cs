/*
 * Shows the splash for logoTime seconds, requesting an interstitial ad first, then loads scene
 * index 1.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{
	[SerializeField]
	private float logoTime = 3.0f;

	private void Start () {
		if(CYLARIA.Admob.AdmobAds._ads != null)
			CYLARIA.Admob.AdmobAds._ads.RequestInterstitial();
		StartCoroutine("ShowLogo");
	}

	IEnumerator ShowLogo(){
		yield return new WaitForSeconds(logoTime);
		Application.LoadLevel (1);
    }
}
