using UnityEngine;

/// <summary>
/// Shows and hides the object that it sits on.
/// </summary>
public class MainGUIViewPresenter : MonoBehaviour
{
  public void Show()
  {
    gameObject.SetActive(true);
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }
}
