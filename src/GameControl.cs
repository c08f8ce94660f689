/*
 * Runs the menu, score and game-over flow through one instance that other scripts reach via
 * m_control. Start reads the saved high score. It then shows the paused main menu, or goes
 * straight to play when the last scene reload set the "Restart" preference. Scoring raises score
 * and high score, Update copies both to the HUD each frame, and OnDestroy writes the high score
 * back to storage. Game over hides the HUD and shows the result panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections; // Required to use Coroutines
using System.IO; // Required for File Operations

public class GameControl : MonoBehaviour {
	public static GameControl m_control;
	[SerializeField]
	private GameObject MainUI;
	[SerializeField]
	private GameObject MainMenu;
	[SerializeField]
	private GameObject GameOverMenu;
	[SerializeField]
	private Text ScoreField;
	[SerializeField]
	private Text HighScoreField;
	[SerializeField]
	private Text GOScore;
	[SerializeField]
	private Text GOHScore;
	private int score; 
	private int highScore;
	private BirdController birdControl;
	public BinaryStorage m_storage;
	private bool gameover;
	private bool restart;

	// Screenshot Process Flag
	private bool isProcessing;

	// Use this for initialization
	private void Awake() {
		// Assigned in Awake so that other scripts' Start and trigger callbacks find the instance
		// already set.
		m_control = this;
	}

	void Start () {
		GameObject playerOnject = GameObject.FindGameObjectWithTag("Player");
		birdControl = playerOnject.GetComponent<BirdController>();
		m_storage = new BinaryStorage();
		InitData();
		ShowMainMenu();
		if (CYLARIA.Admob.AdmobAds._ads != null)
			CYLARIA.Admob.AdmobAds._ads.RequestBanner();
	}

	private void InitData(){
		score = 0;
		m_storage.InitStorage();
		m_storage.LoadData();
		highScore = m_storage.HighScore;
		// GetInt gives 0 when the key is absent. Clearing the flag after use means the next normal
		// launch shows the main menu again.
		int restartPref = PlayerPrefs.GetInt("Restart");
		if(restartPref != 0){
			restart = true;
			PlayerPrefs.SetInt("Restart", 0);
		}
	}

	private void ShowMainMenu() {
		if(restart){
			HideMenuAndPlay();
		}else{
			MainUI.SetActive(false);
			HideGameOver();
			MainMenu.SetActive(true);
			// A time scale of 0 pauses physics and time-scaled movement until HideMenuAndPlay sets
			// it back to 1.
			Time.timeScale = 0;
		}
	}

	public void HideMenuAndPlay() {
		HideGameOver();
		MainMenu.SetActive(false);
		MainUI.SetActive(true);
		Time.timeScale = 1;
	}

	private void HideGameOver() {
		gameover = false;
		GameOverMenu.SetActive(false);
	}

	public void ShowGameOver() {
		// The gameover guard shows the panel and full-screen ad only once, even if this is called
		// again; HideGameOver clears it.
		if(!gameover){
			gameover = true;
			MainUI.SetActive(false);
			GOScore.text = "Your Score : " + score;
			GOHScore.text = "Best Score : " + highScore;
			GameOverMenu.SetActive(true);
			if (CYLARIA.Admob.AdmobAds._ads != null)
				CYLARIA.Admob.AdmobAds._ads.ShowFullScreenAd();
		}
	}

	public void RestartGame() {
		// PlayerPrefs keeps the flag across the scene reload, so InitData can skip the main menu.
		PlayerPrefs.SetInt("Restart", 1);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void RateApp() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.birdgame");
	}

	//when the share button pressed
	public void ShareOnFacebook() {
		print("f share button pressed");
		// Blocks a second capture while the share coroutine is still running.
		if(!isProcessing){
			StartCoroutine(ShareScreenshot());
		}
	}

    public void AddPoint() {
		// Points count only while the bird is alive. The high score then follows the score past
		// its old value, e.g. score 5 over a high score of 4 makes both 5.
		if(!birdControl.dead){
			score++;
			if(CYLARIA.Sound.SingleSound._sound != null)
				CYLARIA.Sound.SingleSound._sound.PlaySound(2);
		}
		if(score > highScore){
			highScore = score;
		}
    }

	/// <summary>
	/// Saving here stores the high score whenever the scene is reloaded or the app quits.
	/// </summary>
	private void OnDestroy() {
		m_storage.HighScore = highScore;
		m_storage.SaveData();
	}

    private void Update() {
		ScoreField.text = string.Empty + score;
		HighScoreField.text = string.Empty + highScore;
		// Escape, the Android back key, quits only while the game-over screen is up.
		if ((gameover) && (Input.GetKeyDown(KeyCode.Escape))){
			Application.Quit ();
		}
	}

	public IEnumerator ShareScreenshot() {
		isProcessing = true;

		// Waiting for the end of the frame lets ReadPixels capture the fully rendered screen.
		yield return new WaitForEndOfFrame();

		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);

		// In the editor the PNG is only saved. On device it is sent through an ACTION_SEND intent
		// with a file URI as EXTRA_STREAM and started from Unity's current activity.
		if(!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");                      
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

			intentObject.Call<AndroidJavaObject>("setType", "image/png");

			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			currentActivity.Call("startActivity", intentObject);
		}
		isProcessing = false;
	}
}
