/*
 * Finishes the level: it clears the checkpoint, records progress in PlayerPrefs, fades out and
 * loads the "LevelLoader" scene.
 */
using UnityEngine;

public class Level1EndTrigger : MonoBehaviour {
	public PlayerMove pm;
	public GuiManager gm;
	private int currentLevel;
	
	void OnTriggerEnter2D()
	{
		PlayerPrefs.SetInt("checkPoint",0);
   	
    	// Reads the level number from the scene name after its fifth character; for example,
    	// "Level1" gives 1. The parse throws if that text is not a number.
    	currentLevel=int.Parse(Application.loadedLevelName.Substring(5));
    
    	int levelsPassed=PlayerPrefs.GetInt("levelsPassed",0);
        // levelsPassed only ever rises, so replaying an earlier level keeps the higher value.
        if(currentLevel>levelsPassed)
        {
        	PlayerPrefs.SetInt("levelsPassed",currentLevel);
        }
    	
    	PlayerPrefs.SetInt("lastLevel",currentLevel+1);
    
        PlayerPrefs.SetInt("Reload",0);
    		
		Time.timeScale=1f;
		
		pm.blockInput=true;
		gm.Fade();
		gm.FadeMusic();
		gm.FadeLoading();
		// The 1.5 s delay gives the fades time to play before the scene changes.
		Invoke("LoadNewLevel",1.5f);
	}
	
	void LoadNewLevel()
	{ 
		Application.LoadLevel("LevelLoader");
	}
}
