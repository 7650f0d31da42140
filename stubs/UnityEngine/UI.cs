// Stand-in for Unity's UI: Text, Image, Button and Toggle hold their state; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			color.a = alpha;
		}
	}

	public class Button : Behaviour
	{
		public Image image;
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Behaviour
	{
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool on = true;

		/// <summary>A change calls onValueChanged.</summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
