// Stand-in for Unity's UI (not Unity's code). The console is the screen: a Text prints "name: text" when its
// text changes, and an Image prints its fill.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string shown;

		public string text
		{
			get { return shown; }
			set
			{
				if (shown == value)
					return;
				shown = value;
				if (!Engine.loading)
					Engine.Print(name + ": " + value);
			}
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		float fill = 1;

		public float fillAmount
		{
			get { return fill; }
			set
			{
				if (fill != value)
					Engine.Print(name + ": fill " + value.ToString("0.00"));
				fill = value;
			}
		}
	}
}
