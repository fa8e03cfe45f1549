using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerControl : MonoBehaviour {
	GameController gameController;
	Rigidbody2D rb;
	public GameObject harpoon;
	public GameObject harpoonCase;
	HarpoonStatus harpoonStatus;
	LineRenderer line;
	public Material lineMat;

	public float boatSpeed = 100.0f;
	public float harpoonRotationSpeed = 4.0f;
	public float fireSpeed = 12.0f;
	public float returnSpeed = 15.0f;
	public float minHarpoonRotation = 200;
	public float maxHarpoonRotation = 340;
	public float harpoonYOffset = -2.0f;	//Offset from boat position
	public float harpoonXOffset;
	bool harpoonFire;
	bool harpoonTargetting;

	float moveDirection;
	
	public bool killBoat = false;

	private Vector3 minScreenBounds, maxScreenBounds;

	AudioSource audioSource;
	public AudioClip[] audioClip;
	
	// Use this for initialization
	void Start () {
		//Get gamecontroller so we can communicate with it
		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent<GameController>();
		}
		
		//Cache rigidbody
		rb = GetComponent<Rigidbody2D> ();
		
		//Set up line renderer. We use this to show the line of the harpoon back to the player.
		//Creation of a gameobject is required for the colour which is why this isn't done on the prefab
		line = new GameObject("Line").AddComponent<LineRenderer>();
		line.enabled = false;
		line.material = lineMat;
		line.SetVertexCount (2);
		line.SetWidth (0.08f, 0.08f);
		harpoonStatus = HarpoonStatus.IDLE;

		//Grab AudioSource component and assign it to harpoon GameObject
		audioSource = GetComponent<AudioSource>();

        //Set boat spawn to be 10 units up in the air.
        Vector3 boatSpawn = new Vector3(0, 10, 0);
        transform.position = boatSpawn;

        //Calculate boat bounds so that edgecolier doesn't go too far off screen
        float boatWidth = GetComponent<SpriteRenderer>().bounds.size.x;
		minScreenBounds = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0));
		minScreenBounds.x += boatWidth / 2;
		maxScreenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		maxScreenBounds.x -= boatWidth / 2;
	}
	
	// Update is called once per frame
	void Update () {
		//Movement
		moveDirection = 0;		//Ensure it doesn't gradually go one way if they've let go. Not a problem with the fixedupdate by default.
		harpoonFire = false;
		if (gameController.gameState == GameState.PLAYING) {
			if (Input.touchCount > 0) {
				//Start targeting if a valid target
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// Layer 4 is the harpoon slider; only touches starting on it begin aiming.
					LayerMask layerMask = 1 << 4;		//Harpoon Slider
					RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity, layerMask);
					if (hit.collider != null) {
						harpoonTargetting = true;
					}
				}
				//If they were targetting and let go, then fire.
				//Don't need to check for a harpoon slider collision here as it will automatically choose the HarpoonMover function below.
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if (harpoonTargetting) {
						harpoonTargetting = false;
						harpoonFire = true;
					}
				}
			}
			// Mouse input works alongside touch, and Unity's default touch-to-mouse emulation can
			// set the same flags.
			if (Input.GetMouseButtonDown (0)) {
				//Identical to above but just on the mouse button being pressed.
				Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				LayerMask layerMask = 1 << 4;		//Harpoon Slider
				RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity, layerMask);
				if (hit.collider != null) {
					harpoonTargetting = true;
				}
			}
			if (Input.GetMouseButtonUp (0)) {
				if (harpoonTargetting) {
					harpoonTargetting = false;
					harpoonFire = true;
				}
			}
		}
		
		if (!killBoat) {
			switch (harpoonStatus) {
			case HarpoonStatus.IDLE:
				//Only able to control boat when we are not killing it.
				if (gameController.gameState == GameState.PLAYING) {		//Only able to control when we are playing, no clicking the buttons whilst in tutorial.
					// A dead zone of 0.1 ignores small tilts; past it the tilt is doubled.
					if (Input.acceleration.x < -0.1 || Input.acceleration.x > 0.1) {
						moveDirection = Input.acceleration.x*2;
					}
					moveDirection += Input.GetAxis("Horizontal");	//Keyboard input "A" and "D" or left and right.
																	//Add this up, it then gets put into move direction.
					
					rb.AddForce (new Vector2 (Time.deltaTime * boatSpeed * moveDirection, 0), ForceMode2D.Force);
					
					//Check bounds, don't let boat go off screen. Adjust to calculated boat width.
					if (rb.position.x <= minScreenBounds.x || rb.position.x >= maxScreenBounds.x) {
						Vector3 pos = rb.position;
						pos.x = Mathf.Clamp(pos.x, minScreenBounds.x, maxScreenBounds.x);
						rb.position = pos;
						// Velocity is zeroed at the edge so the boat does not keep pushing against
						// the clamp.
						rb.velocity = new Vector2(0,0);
					}

					//If we were targetting, then adjust the rotation (mouse moves around)
					if (harpoonTargetting) {
						//Adjust harpoon rotation so that the harpoon follows the mouse
						Vector3 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						float dx = direction.x - harpoonCase.transform.position.x;
						float dy = direction.y - harpoonCase.transform.position.y;
						float rotation = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
						
						// Angles from -170 to -10 keep the harpoon pointing downward.
						rotation = Mathf.Clamp(rotation, -170, -10);
						harpoonCase.transform.rotation = Quaternion.Euler(new Vector3(0,0,rotation));
					}

					//Fire harpoon
					if (Input.GetKeyDown (KeyCode.Space) || harpoonFire) {
						FireHarpoon ();
						harpoonStatus = HarpoonStatus.FIRED;
						gameController.harpoonIdle = false;

						// The boat stops when firing and cannot steer until the harpoon is IDLE
						// again.
						rb.velocity = Vector3.zero;
						line.enabled = true;
						harpoonFire = false;
					}
				}
				break;
				
			case HarpoonStatus.FIRED:
				//Harpoon can be retracted by pressing the fire button again.
				Vector3 worldPoint = Camera.main.WorldToScreenPoint(harpoon.transform.position);				//Convert position to screen coords so we can check collisions.
				// There is no top-edge test, so only the sides and bottom force a return.
				if (worldPoint.x < 0 || worldPoint.x > Screen.width || worldPoint.y < 0) {						//If off screen, return (stop it being able to shoot in water).
					harpoon.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					harpoonStatus = HarpoonStatus.RETURNING;
				}
				if (Input.GetKeyDown (KeyCode.Space) || harpoonFire) {
					harpoon.GetComponent<Rigidbody2D>().velocity = Vector2.zero;	// Stop newly shot harpoon if it is still moving
					harpoonStatus = HarpoonStatus.RETURNING;
				}
				
				DrawLine ();
				break;
				
			case HarpoonStatus.RETURNING:
				// The harpoon returns at 60% of returnSpeed, 9 units per second at the default of
				// 15.
				harpoon.transform.position = Vector2.MoveTowards (harpoon.transform.position, harpoonCase.transform.position, returnSpeed * Time.deltaTime * 0.6f);
				harpoon.transform.rotation = harpoonCase.transform.rotation;
				// Docking happens once the harpoon reaches the case height, not the exact
				// position.
				if (harpoon.transform.position.y >= harpoonCase.transform.position.y) {
					harpoon.transform.parent = harpoonCase.transform;
					harpoonStatus = HarpoonStatus.IDLE;
					gameController.harpoonIdle = true;
					line.enabled = false;
				}
				
				DrawLine ();
				break;
			}
		}
		
		//Monster ship
		if (killBoat) {
			//Move until off screen.
			moveDirection = 1;

			// killBoat stops all steering and harpoon logic; the boat drifts right for the 5
			// seconds before it is destroyed.
			boatSpeed = 300;
			rb.AddForce (new Vector2 (Time.deltaTime * boatSpeed * moveDirection, 0), ForceMode2D.Force);
		} else if (gameController.gameState == GameState.GAMEOVER) {
			//After a player loses, kill the boat instantly. Delete line to prevent it being visible afterwards, then destroy.
			killBoat = true;
			// The line was created as a separate object, so it has to be destroyed on its own.
			Destroy(line.gameObject);
			Destroy(this.gameObject, 5.0f);
		}
	}
	
	void DrawLine () {
		//Draw the vertices of the two transforms. We use this line to show the player where the harpoon has been shot from.
		line.SetPosition (0, harpoonCase.transform.position);
		line.SetPosition (1, harpoon.transform.position);
	}
	
	void FireHarpoon () {
		//Fire harpoon here
		PlaySound (0);		
		harpoon.transform.parent = null;
		// Fires along the harpoon's local right axis, which the case rotation aims.
		Vector3 dir = harpoon.transform.TransformDirection (Vector3.right);
		harpoon.GetComponent<Rigidbody2D> ().velocity = dir * fireSpeed;
	}
	
	public HarpoonStatus GetHarpoonStatus() {
		//Return harpoon status so we can reference it from the harpoon.
		//Required so we don't get a bug where the fish can be collided 4 times when bounced off 4 times or whatever. This only occurs when you don't let
		//go of the fire button. This stops collisions with a harpoon of IDLE or RETURN so it should work.
		return harpoonStatus;
	}

	//Calls the audiosource manager which then plays the right sound effect.
	void PlaySound(int clip) {
		// Always plays the first clip whatever index is passed in.
		audioSource.PlayOneShot (audioClip[0]);
	}
}
