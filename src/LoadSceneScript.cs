using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DAL;

/// <summary>
/// LoadSceneScript.cs
/// Loads the scene at build index 1 behind a loading screen.
/// Make sure to add this script to loading screen scene.
/// </summary>
public class LoadSceneScript : MonoBehaviour
{
	
	
	//Declaring Public variables
	
	public UISlider LoadingProgressBar;
	//Progress bar for showing the percentage of game loaded.
	
	//Declaring Protected variables
	
	protected float _fillTarget = 0f;
	//Variable to store the ammount of percentage
	
	//Declaring Private Variables
	private AsyncOperation _asyncOperation;
	//AsyncOperation handles the async loading of the game level that needs to be loaded.

    public float ProgressBarSpeed = 2;
	
	void Start()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		LoadGame();
	}
	
	/// <summary>
	/// Eases the bar toward _fillTarget at ProgressBarSpeed per second, so it never jumps.
	/// </summary>
	protected virtual void Update()
	{

        LoadingProgressBar.value = Approach (LoadingProgressBar.value, _fillTarget, Time.deltaTime * ProgressBarSpeed);
        
	}
	
	//Handle loading Level Asynchronously.
	//Set complete progress bar to 1 when loading is done
	//Activate the level when loading is done
	protected virtual IEnumerator LoadAsynchronously()
	{
		LoadingProgressBar.value = 0f;
        _asyncOperation = SceneManager.LoadSceneAsync(1);
        
        // Activation is held back so the bar can finish filling before the scene switches.
        _asyncOperation.allowSceneActivation = false;
        
       
        
        // With activation held back, progress stops at 0.9, so this is the end of loading.
        while (_asyncOperation.progress < 0.9f)
		{
			_fillTarget = _asyncOperation.progress;
			yield return null;
		}
		_fillTarget = 1;
		// Exact equality is reached because Approach returns the target itself once it would
		// overshoot.
		while (LoadingProgressBar.value != _fillTarget)
		{
			yield return null;
		}
		_asyncOperation.allowSceneActivation = true;
        
	}
	
	//Exposed function to allow to load game when scene is active
	public void LoadGame()
	{
		StartCoroutine(LoadAsynchronously());
	}
	
	//Function for showing loading progress
	void SetLoadingPercentage(float silder_num)
	{
        gameObject.GetComponent<UISlider>().value = silder_num;
	}






    /// <summary>
    /// Moves from toward to by amount without passing it; for example Approach(0.8, 1, 0.3) returns
    /// 1, not 1.1.
    /// </summary>
    public static float Approach(float from, float to, float amount)
    {
        if ( from < to)
        {
            from += amount;
            if (from>to)
            {
                return to; 
            }
        
        }
        else
        {
            from -= amount;
            if ( from<to)
            {
                return to;
            }
        }
        return from;
        
    }
}
