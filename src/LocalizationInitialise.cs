using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using SmartLocalization;

/// <summary>
/// Sets the game's language, currency and number culture from the device locale at launch, then
/// loads the main scene.
/// </summary>
public class LocalizationInitialise : CAB_Singleton<LocalizationInitialise> {
	
	public UnityEngine.Object SceneDestructor;
	public CultureInfo userCultureInfo;

	public string editorLanguage = "en"; // ISO 639-1 code
	public string editorLocationCode = "GB"; // ISO 3166-1 alpha-2 code
	public string userCurrency = "USD";
	
	public static LocalizationInitialise refInstance = null;
	
	// We need to set locale here on load becuase the Language, Location pair 
	// needs to match a currency before the advert manager Instance gets set
	void Awake(){

		// The first instance keeps refInstance, and later instances never replace it.
		if (refInstance == null) {
			refInstance = this;
		}
		string userLocale = null;
		string userLocationCode = null;
		string userLanguage = null;
		
#if UNITY_EDITOR
		userLanguage = editorLanguage;
		userLocationCode = editorLocationCode;
#else
		AndroidJavaClass jc = new AndroidJavaClass("java/util/Locale");
		AndroidJavaObject defaultLocale = jc.CallStatic<AndroidJavaObject>("getDefault");
		userLanguage = defaultLocale.Call<string>("getLanguage");
		userLocationCode = defaultLocale.Call<string>("getCountry");
#endif
		userLocale = userLanguage + "-" + userLocationCode;
		Debug.Log(userLocale);
		LanguageManager.Instance.ChangeLanguage(userLanguage);
		// Currency comes from the country code alone, before the culture is built. A failing
		// culture below does not change it.
		SetUserCurrency(userLocationCode);
		
		try {
			// This throws for a language-country pair with no matching culture, including an empty
			// country code. Only the number format then falls back to en-US.
			userCultureInfo = new CultureInfo(userLocale);
		} catch {
			Debug.Log("Language, location pair do not match, setting currency to USD");
			userCultureInfo = new CultureInfo("en-US");
		}
		
	}
	
	
	// Use this for initialization
	void Start () {
		Handheld.StartActivityIndicator();
		// The activity indicator spins for the 7-second delay and the whole load.
		Invoke("startLoad", 7);
	}
	void startLoad(){
		StartCoroutine("LoadMainScene");
	}
	
	IEnumerator LoadMainScene(){
		
		AsyncOperation async = Application.LoadLevelAdditiveAsync(1);
		yield return async; 
		Debug.Log("LoadMainScene() : Scene has loaded");
		// SceneDestructor is removed only once scene 1 has finished loading additively, so it
		// stays until then.
		Destroy(SceneDestructor);
		Handheld.StopActivityIndicator();
		
	}
	
	/// <summary>
	/// A code with no case, including empty, leaves userCurrency as it was ("USD" by default).
	/// </summary>
	void SetUserCurrency(string countrycode){
		switch (countrycode){
		case "US":
			userCurrency = "USD";
			break;
		case "GB":
			userCurrency = "GBP";
			break;
		case "AT":
		case "BE":
		case "CY":
		case "EE":
		case "FI":
		case "FR":
		case "DE":
		case "GR":
		case "IE":
		case "IT":
		case "LV":
		case "LT":
		case "LU":
		case "MT":
		case "NL":
		case "PT":
		case "SK":
		case "SI":
		case "ES":
			userCurrency = "EUR";
			break;
		case "ZA":
			userCurrency = "USD";
			break;
		case "AU":
			userCurrency = "USD";
			break;
		case "CA":
			userCurrency = "USD";
			break;
		case "NZ":
			userCurrency = "USD";
			break;
		case "JP":
			userCurrency = "JPY";
			break;
		case "CH":
			userCurrency = "USD";
			break;
		case "RU":
			userCurrency = "USD";
			break;
		}
	}
}
