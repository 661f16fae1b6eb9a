// Stand-in for Unity's UI module (UnityEngine.UI): the fields the menus set, and Scrollbar's
// onValueChanged, whose listeners run when value is set.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class GraphicRaycaster : Behaviour
	{
	}

	public class Scrollbar : Behaviour
	{
		float current;
		public readonly ScrollEvent onValueChanged = new ScrollEvent();

		public float value
		{
			get { return current; }
			set
			{
				current = Mathf.Clamp01(value);
				onValueChanged.Invoke(current);
			}
		}

		public class ScrollEvent
		{
			readonly List<Action<float>> listeners = new List<Action<float>>();

			public void AddListener(Action<float> call)
			{
				listeners.Add(call);
			}

			public void Invoke(float value)
			{
				foreach (Action<float> call in listeners)
				{
					call(value);
				}
			}
		}
	}
}
