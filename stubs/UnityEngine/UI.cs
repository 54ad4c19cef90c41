// Stand-in of the Unity engine's UI: Text, Image and Toggle keep what the scripts set.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
	}

	public class Toggle : Behaviour
	{
		public class ToggleEvent
		{
			Action<bool> listeners;

			public void AddListener(Action<bool> call)
			{
				listeners += call;
			}

			public void Invoke(bool value)
			{
				listeners?.Invoke(value);
			}
		}

		bool on = true;
		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary>
		/// A change raises onValueChanged.
		/// </summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
