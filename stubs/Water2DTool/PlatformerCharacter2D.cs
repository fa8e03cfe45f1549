// Stand-in for the Water2DTool package's platformer character: a small working replacement that
// runs on the ground at y = 0 and jumps from it.
using UnityEngine;

namespace Water2DTool {
	public class PlatformerCharacter2D : MonoBehaviour {
		public float maxSpeed = 10f;
		public float jumpSpeed = 10f;
		public float gravity = 20f;
		Rigidbody2D rb;

		void Awake() {
			rb = GetComponent<Rigidbody2D>();
		}

		public void Move(float move, bool crouch, bool jump) {
			bool grounded = rb.position.y <= 0;
			float vertical = grounded ? 0 : rb.velocity.y - gravity * Time.deltaTime;
			if (grounded && jump)
				vertical = jumpSpeed;
			rb.velocity = new Vector2(move * maxSpeed, vertical);
		}
	}
}
