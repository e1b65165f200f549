/*
 * Provides button handlers that load scenes. Awake restores timeScale so a scene runs again after
 * EndGame froze it.
 */
using UnityEngine;

public class GuiManager : MonoBehaviour
{

	void Awake()
	{
		Time.timeScale = 1;
	}

	public void LoadLevel(string level)
	{
		Application.LoadLevel(level);
	}

	public void RestartGame()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
