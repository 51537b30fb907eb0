/*
 * Lazily created singleton for scene loading. CreateScene replaces the current scene, while
 * PopScene loads newscene additively on top of what is loaded.
 */
using UnityEngine;

public class SceneManager 
{
	private static SceneManager instance = null;
	public static SceneManager Instance
	{
		get{
			if(instance == null)
			{
				instance = new SceneManager ();
			}
			return instance;
		}
	}
	

	public void CreateScene(string scene)
	{
		Application.LoadLevel (scene);
	}
	
	public void PopScene(string oldscene,string newscene)
	{
		Application.LoadLevelAdditive(newscene);
	}

}
