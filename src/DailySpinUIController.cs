/*
 * Runs the daily spin wheel screen. Each frame it refreshes the remaining-spin label from
 * StoreManager and picks the free-spin or buy panel and countdown from DailySpinManager. "Play"
 * and "buySpin" start the wheel through DailyBonusController.ChoiceRandom, and the spin,
 * bought-spin and back buttons stay disabled until spinComplete re-enables them. spinComplete uses
 * up a stored spin or the day's free spin, then shows the reward. rewardOK then records the spin
 * time for free spins and makes the manager recheck availability.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;
public class DailySpinUIController : MonoBehaviour
{
	/// <summary>
	/// Receives ChoiceRandom(true) for a "Play" spin and ChoiceRandom(false) for a spin paid with
	/// cash.
	/// </summary>
	public DailyBonusController refBonus;
	public Button playBtn, buyspinBtn;
	public GameObject rewardPanel, ClaimPanel;
	DailySpinManager manager;
	StoreManager storeManager;
	public Text rewardText, rewardText2;
	int spinsAvailable;
	public Text RemaingingSpins;

	public GameObject BuyPanel, FreeSpinPanel,TimerPanel;
	public Text HR, Min, Sec;

	public GameObject backSpin;

	public GameObject popUp, popUpParent;
	public bool isFreeSpin;

	static Dictionary<string,int> jo;

	void Awake ()
	{
		manager = FindObjectOfType<DailySpinManager> ();
		storeManager = FindObjectOfType<StoreManager>();
	}

	void Start()	
	{

		// On first run the key is seeded with 1. The check below reads PlayerPrefs directly, while
		// the label shows StoreManager's count.
		if (PlayerPrefs.HasKey ("TotalSpins") == false)
		{
			PlayerPrefs.SetInt ("TotalSpins", 1);
			RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();			
		}

		if(PlayerPrefs.GetInt("TotalSpins") < 1)
		{
			playBtn.interactable = false;
			RemaingingSpins.text = "Remaining Spins  0";
		}
		else
		{
			RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
		}

		Debug.LogError("Play total spins "+ storeManager.GetTotalSpins());
	}

	void Update()
	{
		Debug.Log("Play total spins "+ storeManager.GetTotalSpins());
		// The label is rewritten every frame, so spin-count changes made anywhere show up without
		// an explicit refresh.
		RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();

		if (PlayerPrefs.HasKey ("TotalSpins") == false)
		{
			PlayerPrefs.SetInt ("TotalSpins", 1);
			RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();			
		}


		// With no free spin available, the countdown and buy panel are shown. Otherwise the timer
		// reads zero and the free-spin panel is shown.
		if (manager.isSpinAvailable==false)
		{
			// The countdown is plain subtraction from 23:59:59. hours 5, Min 20, Sec 10 shows "18:39:49".
			HR.text=  (23 - manager.hours ()).ToString();
			Min.text  = ":"+(59 - manager.Min ()).ToString();
			Sec.text =  ":"+(59- manager.Sec ()).ToString();

			FreeSpinPanel.SetActive(false);
			BuyPanel.SetActive(true);


		} else 
		{
			HR.text="00";
			Min.text  = ":00";
			Sec.text =  ":00";

			FreeSpinPanel.SetActive(true);
			BuyPanel.SetActive(false);
		}
		Debug.Log ("isSpinAvailable =" + manager.isSpinAvailable);
	}


	/// <summary>
	/// Takes the action string from UI buttons. Strings other than "Exit", "Play" and "buySpin" do
	/// nothing.
	/// </summary>
	public void ButtonPressed (string action)
	{
		switch (action)
		{

		case "Exit":
			IntegrationManager.Instance.ShowAdmobInterstetials();

			break;

		case "Play":

			Debug.Log("ButtonPressed "+ storeManager.GetTotalSpins());
			playBtn.interactable = false;
			buyspinBtn.interactable = false;
			refBonus.ChoiceRandom(true);
			// rewardOK reads this flag to decide whether to store the LastSpin time.
			isFreeSpin = true;
			backSpin.GetComponent<Button>().interactable = false;
			break;

		case "buySpin":
			isFreeSpin = false;
			checkAndSpin();
			backSpin.GetComponent<Button>().interactable = false;

			break;

		default:
			break;

		}
	}


	/// <summary>
	/// Opens a confirmation popup whose action key "playSpin" is handled by PopUp. This screen does
	/// not act on it.
	/// </summary>
	public void PurchaseSpingByPlay()
	{
					GameObject warning = Instantiate (popUp)as GameObject;
					warning.GetComponent<PopUp> ().setPopUp ("No spin available", "Do you want to Spin for 100 Cash?", "YES","playSpin");

					warning.gameObject.transform.SetParent (popUpParent.transform, false);
	} 
	public void checkAndSpin()
	{
		// The price is 100 cash. For example, a balance of 99 takes the else branch and shows the
		// watch-video popup instead of spinning.
		if (Constants.GetTotalCash() >= 100)
		{
			refBonus.ChoiceRandom (false);
			buyspinBtn.interactable = false;
			playBtn.interactable = false;
			Constants.SetTotalCash(-100);
			GameObject.FindObjectOfType<TopBarUI>().TotalCashUI();
		} 
		else
		{
			GameObject warning = Instantiate (popUp)as GameObject;
			warning.GetComponent<PopUp> ().setPopUp ("Warning", "Sorry ! \n You are out of Cash now.\nWatch Video to earn Free Spin.", "Watch Video","FreeSpinVideo");

			warning.gameObject.transform.SetParent (popUpParent.transform, false);
		}
	}

	/// <summary>
	/// freeSpin defaults to true. With 2 stored spins, consumeSpin leaves 1 and the daily free spin
	/// is untouched. With 0 stored spins, UpdateNextDay is called instead.
	/// </summary>
	public void spinComplete (int choice,bool freeSpin=true)
	{
		// With freeSpin false the spin count and day rollover are left alone.
		if(freeSpin)
		{
			// A stored spin is used first; with none left, the day's free spin is.
			spinsAvailable = storeManager.GetTotalSpins();
			if (spinsAvailable <= 0) 
			{
				manager.UpdateNextDay ();
			} 
			else
			{
				storeManager.consumeSpin();
				spinsAvailable = storeManager.GetTotalSpins();

			}
		}

		if (manager.isSpinAvailable)
		{
			playBtn.interactable = true;
		}

		// Buy and back buttons come back after every spin, whether it was free or bought.
		buyspinBtn.interactable = true;

		showRewardPopUp(choice);
		playBtn.interactable = true;
		UnityEngine.Debug.Log("Spin Complete");
		backSpin.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Maps the wheel segment id to its reward: 1 gives 2 missiles, 2 and 6 give 1 spin, 3 gives
	/// 200 cash, 4 gives 1 missile, 5 gives 300 cash, 7 gives 3 missiles and 8 gives 100 cash. Only
	/// the cash cases refresh TopBarUI. An id outside 1–8 leaves the previous text in place but
	/// still opens the panel.
	/// </summary>
	void showRewardPopUp(int id)
	{
		switch(id)
		{
		case 5:
			rewardText2.text = "you have got 300 Cash";
			storeManager.addCash(300);
			FindObjectOfType<TopBarUI>().TotalCashUI();
			break;

		case 8:
			rewardText2.text = "you have got 100 Cash";
			storeManager.addCash(100);
			FindObjectOfType<TopBarUI>().TotalCashUI();
			break;

		case 3:
			rewardText2.text = "you have got 200 Cash";
			storeManager.addCash(200);
			FindObjectOfType<TopBarUI>().TotalCashUI();
			break;
			
		case 4:
			rewardText2.text = "You have got 1 Missiles";
			storeManager.addMissile(1);
			break;
			
		case 1:
			rewardText2.text = "You have got 2 Missiles";
			storeManager.addMissile(2);
			break;
			
		case 2:
			rewardText2.text = "you have got 1 free Spin";
			storeManager.addSpins(1);
			break;
			
		case 7:
			rewardText2.text = "You have got 3 Missile";
			storeManager.addMissile(3);
			break;
			
		case 6:
			rewardText2.text = "You have got 1 free spin";
			storeManager.addSpins(1);
			break;

		}
		rewardPanel.SetActive(true);

		// Spin rewards change the stored count, so the label is updated right away.
		RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
	}

	/// <summary>
	/// LastSpin is saved as a DateTime.ToBinary string only for free spins, so a bought spin leaves
	/// the timer alone. isSpinAvailable is set false after CheckatStart, which overrides whatever
	/// that call decided.
	/// </summary>
	public void rewardOK()
	{
		rewardPanel.SetActive (false);
		ClaimPanel.SetActive(true);

		if (isFreeSpin) 
		{
			PlayerPrefs.SetString ("LastSpin", System.DateTime.Now.ToBinary ().ToString ());
		}

		PlayerPrefs.SetString ("SpinAvailable", "true");
		manager.CheckatStart ();
		manager.isSpinAvailable = false;
	}

	public void ClaimPanelOff()
	{
		ClaimPanel.SetActive(false);
	}

	/// <summary>
	/// Hides the back button and this whole screen object.
	/// </summary>
	public void BackSpin()
	{
		backSpin.SetActive(false);
		gameObject.SetActive(false);
	}

}
