using UnityEngine;

namespace Water2DTool{
    /// <summary>
    /// a class that represent the input from the user to the player character
    /// </summary>
    [RequireComponent(typeof(PlatformerCharacter2D))]
    public class Platformer2DUserControl : MonoBehaviour {
        /// <summary>
        /// the target's character controller.
        /// </summary>
        private PlatformerCharacter2D m_Character;
        /// <summary>
        /// a bool represent whether or not the character should current jump.
        /// </summary>
        private bool m_Jump;


        /// <summary>
        /// initial the player character from the object it attach.
        /// </summary>
        private void Awake() {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }

        /// <summary>
        /// to read the user input if or not the player character should jump.
        /// </summary>
        private void Update() {
            // Latches the press until FixedUpdate uses it. GetKeyDown is true for only one frame,
            // and FixedUpdate may not run on that frame.
            if (!m_Jump) {
                m_Jump = Input.GetKeyDown(KeyCode.Space);
            }
        }


        /// <summary>
        /// to read the user input if or not the player character should move horizontal
        /// and to make the player character do action.
        /// </summary>
        private void FixedUpdate() {

            // The axis is in the range -1 to 1. Crouch is always passed as false, and clearing
            // m_Jump after Move makes one press give one jump.
            float h = Input.GetAxis("Horizontal");

            // Pass all parameters to the character control script.
            m_Character.Move(h, false, m_Jump);

            //reset the jump status.
            m_Jump = false;
        }
    }
}
