using UnityEngine;
using UnityEngine.UI;

// The fighter's health bar; PlayerCtrl finds it with GetComponentInParent.
public class EnemyLocator : MonoBehaviour
{
	public Image bar;

	public void updateBarValue(float value)
	{
		if (bar)
			bar.fillAmount = value;
	}

	public void DestroyHealthBar()
	{
		Destroy(bar.gameObject);
	}
}
