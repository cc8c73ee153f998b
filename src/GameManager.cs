/*
 * Static scene navigation. Each screen method enables the darkness overlay if one exists,
 * remembers the current scene in lastscene and loads its target scene. StartNewGame remembers the
 * game scene for ReplayScene and moves the score to lastscores.
 */
using UnityEngine;

public sealed class GameManager : MonoBehaviour {
	
	public static string userName;
	
	public static int scores { get; set;}
	public static int lastscores;
	public static string curentScene;
	
	private static string lastscene;
	// Use this for initialization
	void Start () {
		// The object's Start immediately leaves for the splash scene.
		Application.LoadLevel("SplashScreen");
		
	}
	

	public static void MainMenu()
	{
		if(Darkness.instance)
		Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel("MainMenu");
	}
	
	public static void AboutScreen()
	{
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel("About");
	}
	
	public static void SelectLevel()
	{
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel("Selectlevel");
	}
	
	public static void Shop()
	{
		
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel("Shop");
	}
	
	public static void InAPScreen()
	{
	
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel ("GetMore");
	}
	
	public static void Levelling()
	{
	
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel ("Levelling");
	}
	
	public static void Customize()
	{
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel ("Customize");
	}
	
	public static void StartTutorial()
	{
		StartNewGame("Tutorial");
	}
	
	
	public static void PreviouseLevel()
	{
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		// lastscene holds one step only. StartNewGame and GameOver do not update it, so this
		// returns to the scene before the last menu-method switch.
		Application.LoadLevel(lastscene);
	}
	
	public static void ReplayScene()
	{
		// Music is stopped before reloading, since the scene change alone does not stop it.
		if(SoundManger.instance!=null)
			SoundManger.instance.StopMusic();
		StartNewGame(curentScene);
	}
	
	public static void StartNewGame(string sceneName)
	{
		if(Darkness.instance)
		Darkness.instance.enabled = true;
		// The finished score is kept in lastscores and the live score restarts at 0.
		lastscores = scores;
		scores = 0;
		curentScene = sceneName;
		Application.LoadLevel(sceneName);
	}
	
	public static void GameOver()
	{
	
		if(Darkness.instance)
			Darkness.instance.enabled = true;
		Application.LoadLevel("GameOver");
	}
	
	public static void ResumeGame()
	{
	}
}
