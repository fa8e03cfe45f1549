// Stand-in for Unity's engine (UnityEngine): transforms, the hierarchy and UI rectangles.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		/// <summary>
		/// Only position and rotation are kept, where Unity's also keeps world scale.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		// Scale is kept but, as a stand-in, not applied to children.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public IEnumerator GetEnumerator() {
			return children.GetEnumerator();
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public void Translate(Vector3 translation) {
			position += rotation * translation;
		}
	}

	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		/// <summary>
		/// Built from sizeDelta alone with no position; Unity derives it from the anchors too.
		/// </summary>
		public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
