/*
 * On Awake, starts a Flurry analytics session with the serialized iOS and Android keys and full
 * logging; on Start, stops the screen from sleeping.
 */
using UnityEngine;
using Analytics;

public class LoadGoogleAnAlysic : MonoBehaviour 
{
	[SerializeField]
	[Header("Flurry Settings")]
	private string 		_iosApiKey = string.Empty;
	[SerializeField]
	private string 		_androidApiKey = string.Empty;
	
	private void Awake()
	{
		IAnalytics flurryInstance = MonoSingleton<Flurry>.Instance;
		flurryInstance.SetLogLevel(LogLevel.All);
		flurryInstance.StartSession(_iosApiKey, _androidApiKey);
	}

	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

}
