/*
 * Keeps one open non-modal menu plus an optional modal menu on top, switching them by setting each
 * Menu's IsOpen flag.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	public Menu CurrentMenu;
	public Menu CurrentModalMenu;

	public void Start() {
		ShowMenu(CurrentMenu);
	}

	//Shows a non-modal menu
	public void ShowMenu(Menu menu) {
		if (CurrentMenu != null) {
			// Closing the previous menu first keeps only one non-modal menu open.
			CurrentMenu.IsOpen = false;
		}

		CurrentMenu = menu;
		CurrentMenu.IsOpen = true;
	}

	public void ShowModalMenu(Menu modalMenu) {
		CurrentModalMenu = modalMenu;
		CurrentModalMenu.IsOpen = true;
	}

	public void CloseModalMenu() {
		if (CurrentModalMenu != null) {
			CurrentModalMenu.IsOpen = false;
			CurrentModalMenu = null;
		}
	}
}
