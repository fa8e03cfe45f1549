using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

[System.Serializable]
public class Item
{
	//This is used to add a boat to the store. Add it to the boats array in playerselect.cs
	public string name;
	/// <summary>
	/// Also used as the store item id.
	/// </summary>
	public string item_id;		//Player prefs ID, should be playerX where X is an increment after the previous button X-1
	public string localisationKey;
	public Sprite icon;
	public bool locked;			//If true, cannot be picked and greyed out
	public GameObject button;	//Don't need to set this in a prefab, this is how we update the locked value
	public GameObject playerPrefab;	//Needed for gameplay, we assign this class when you press play and in a OnLevelLaoded command assign it (for some reason pressing play withtout this didnt work)
}
