/*
 * Adds a MainGUIViewPresenter to the scene's "BackgroundPreFab" object and passes ShowView and
 * HideView to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController
{

	Level Level { get; set;}

	MainGUIViewPresenter MainGUI { get; set;}

	public LevelController()
	{
		MainGUI = CreateView("MainGUI").AddComponent<MainGUIViewPresenter>();
	}

	public void ShowView()
	{
		MainGUI.Show();
	}

	public void HideView()
	{
		MainGUI.Hide();
	}

	GameObject CreateView(string viewName)
	{
		// viewName is not used.
		return GameObject.Find("BackgroundPreFab");
	}

}
