/*
 * Shows the saved cash total at Start and opens the store panel; the total refreshes only when
 * TotalCashUI runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBarUI : MonoBehaviour
{
	public Text cashText;
	public GameObject storePanel;

	void Start()
	{
		TotalCashUI();
	}

	public void TotalCashUI()
	{
		cashText.text = Constants.GetTotalCash().ToString();
	}

	public void StoreBtnPressed()
	{
		storePanel.SetActive(true);
	}
}
