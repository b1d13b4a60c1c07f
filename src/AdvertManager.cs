using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Raises ad requests as a static event; the component listens only while its object is on, so
/// switching that object off turns the ads off.
/// </summary>
public class AdvertManager : MonoBehaviour {

	public delegate void AdAction(AdEvent adevent);
	public static event AdAction OnTriggerAd;

	public static void DoTriggerAd(AdEvent adevent)
	{
		if(OnTriggerAd != null) OnTriggerAd(adevent);
	}

	void OnEnable()
	{
		OnTriggerAd += HandleTriggerAd;
	}

	void OnDisable()
	{
		OnTriggerAd -= HandleTriggerAd;
	}

	void HandleTriggerAd(AdEvent adevent)
	{
		switch(adevent)
		{
		case AdEvent.FullScreen:
			Chartboost.showInterstitial(CBLocation.Default);
			break;
		}
	}
}
