using UnityEngine;

public class UIManager : MonoBehaviour
{
	// The object holding GameOverUI.
	public GameObject gameOverScreen;

	public void GameOver()
	{
		gameOverScreen.SetActive(true);
	}
}
