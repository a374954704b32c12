/*
 * Restores level 2 from the saved "checkPoint" value when the scene wakes. It always resets the
 * player's horizontal scale. At checkpoint 1 or 2 it moves the player to the marker and removes
 * markers that have been passed.
 */
using UnityEngine;

public class Level2CheckPointLoader : MonoBehaviour
{
		public GameObject player;
		public GameObject CheckPoint1;
		public GameObject CheckPoint2;
		public GameObject Enemy;
		public GameObject Enemy2;
		public GameObject StartDialogue;
		
		void Awake () 
		{	
			int checkpoint=PlayerPrefs.GetInt("checkPoint",0);
			
			player.transform.localScale=new Vector3(1,player.transform.localScale.y,player.transform.localScale.z);
			
			// With a reload flag of 1 the start dialogue is always removed. Checkpoints 1 and 2
			// also remove it, so it only survives on a fresh, non-reload start.
			int reload=PlayerPrefs.GetInt("Reload",0);
			if(reload==1)
				Destroy(StartDialogue);
		
			if(checkpoint==1)
			{
				player.transform.position=CheckPoint1.transform.position;
				Destroy(CheckPoint1);
				Destroy(Enemy);
				Destroy(Enemy2);
				
				if(reload!=1)
					Destroy(StartDialogue);
			}
			else if(checkpoint==2)
			{
				// Checkpoint 2 removes both markers but keeps Enemy and Enemy2, unlike checkpoint
				// 1.
				Destroy(CheckPoint1);
				player.transform.position=CheckPoint2.transform.position;
				Destroy(CheckPoint2);
				
				if(reload!=1)
					Destroy(StartDialogue);
			}
			
		}
}
