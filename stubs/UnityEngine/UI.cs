// Stand-in for Unity's UI (UnityEngine.UI), part of the engine stand-in.
using System;
using System.Linq;

namespace UnityEngine.UI {
	public sealed class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}

	public sealed class Image : Behaviour {
		public Sprite sprite;
	}

	public sealed class Button : Behaviour {
	}

	/// <summary>A change of isOn calls the onValueChanged listeners.</summary>
	public sealed class Toggle : Behaviour {
		bool on;
		public Action<bool> onValueChanged;

		public bool isOn {
			get { return on; }
			set {
				if (on == value)
					return;
				on = value;
				onValueChanged?.Invoke(value);
			}
		}
	}

	/// <summary>Sets the children side by side, centred on the panel.</summary>
	public sealed class HorizontalLayoutGroup : Behaviour {
		public void CalculateLayoutInputHorizontal() {
			float x = -transform.children.Sum(c => ((RectTransform)c).sizeDelta.x) / 2;
			foreach (RectTransform child in transform.children) {
				child.localPosition = new Vector3(x + child.sizeDelta.x / 2, 0, 0);
				x += child.sizeDelta.x;
			}
		}
	}
}

// Named in a using by the game's files; no type of theirs is used.
namespace UnityEngine.SceneManagement {
	internal static class Placeholder {
	}
}

namespace UnityEngine.EventSystems {
	internal static class Placeholder {
	}
}
