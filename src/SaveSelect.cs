/*
 * Runs the save-slot screen. The PlayerPrefs int SavedSlots is a bit mask with bit n meaning slot
 * n+1 is in use, and slot names are kept as a string array. Tapping a used slot loads its play
 * data and goes to WorldMap; tapping an empty one marks it used and goes to SurferSelect. Erase
 * mode shows the per-slot delete buttons, and an OnCheck handler clears that slot's bit and name.
 * The mask is saved whenever a slot is cleared or a scene is left, and HideX writes the names
 * back.
 */
using UnityEngine;

public class SaveSelect : MonoBehaviour
{
		private string[] slotNames;
		private bool eraseMode;
		private int savedSlots;
		private GameObject[] delButtons;

		private void Awake ()
		{
				// The delete buttons are looked up before Slot4 is turned off, because
				// GameObject.Find does not return inactive objects.
				delButtons = new GameObject[4];
				for (int i=0; i<4; i++) {
						delButtons [i] = GameObject.Find ("Slot" + (i + 1) + "/del");
				}
				delButtons [3].SetActive (false);
				GameObject.Find ("Slot4").SetActive (false);

				eraseMode = false;

				// Defaults to 0 when the key is absent, so every slot starts empty.
				savedSlots = PlayerPrefs.GetInt ("SavedSlots");

				Global.paidLeft = PlayerPrefs.GetInt ("PaidLeft");
				// Zero hides the label, one uses the singular text, and any other count uses the
				// plural text with the number.
				if (Global.paidLeft == 0) {
						GameObject.Find ("PaidBoards").SetActive (false);
				} else if (Global.paidLeft == 1) {
						GameObject.Find ("PaidBoards").GetComponent<UILabel> ().text = "YOU HAVE A PAID SURFBOARD";
				} else {
						GameObject.Find ("PaidBoards").GetComponent<UILabel> ().text = "YOU HAVE " + Global.paidLeft + " PAID SURFBOARDS";

				}
		}	

		void Start ()
		{
				slotNames = PlayerPrefsX.GetStringArray ("SlotNames");
				// An empty stored array means no names were ever saved, so default names SLOT1 to
				// SLOT4 are made instead. Stored names only replace labels that can be found, and
				// Slot4's label cannot be found because it is inactive.
				if (slotNames.Length != 0) {
						for (int i=0; i<slotNames.Length; i++) {
								if (slotNames [i] != null) {
										GameObject goLabel = GameObject.Find ("Slot" + (i + 1) + "/Label"); 
										if (goLabel != null)
												goLabel.GetComponent<UILabel> ().text = slotNames [i];
								}
						}		
				} else {
						slotNames = new string[4];
						for (int i=0; i<slotNames.Length; i++) {
								slotNames [i] = "SLOT" + (i + 1);
						}
				}
				// Also leaves erase mode off and saves slotNames, so the default names are written
				// on a first visit.
				HideX ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		/// <summary>
		/// Writes the slot mask to PlayerPrefs before the fade, so a slot marked used by OnSlotN is
		/// saved even if the next scene never finishes.
		/// </summary>
		private void LoadNext (string nextScene)
		{
				Debug.Log ("LoadNext=" + nextScene);
				PlayerPrefs.SetInt ("SavedSlots", savedSlots);
				PlayerPrefs.Save ();
				SoundManager.Instance.PlaySE (6);
				LevelLoadFade.FadeAndLoadLevel (nextScene, 0.5f, 0.5f, Color.white);		
		}

		/// <summary>
		/// Taps are ignored during a fade and while in erase mode. Global.saveSlotNo is set before
		/// LoadPlayData, which reads the slot from it.
		/// </summary>
		public void OnSlot1 ()
		{
				Debug.Log ("OnSlot1");
				if (LevelLoadFade.Fading)
						return;
				if (!eraseMode) {
						Global.saveSlotNo = 0;
			
						if ((savedSlots & 0x01) != 0) {
								SurfersManager.Instance.LoadPlayData ();
								LoadNext ("WorldMap");
						} else {
								// The bit is set before the new game is created, so the slot
								// counts as used when the player returns here.
								savedSlots |= 0x01;
								LoadNext ("SurferSelect");
						}			
				}
		}

		public void OnSlot2 ()
		{
				if (LevelLoadFade.Fading)
						return;
				if (!eraseMode) {
						Global.saveSlotNo = 1;
			
						if ((savedSlots & 0x02) != 0) {
								SurfersManager.Instance.LoadPlayData ();
								LoadNext ("WorldMap");
						} else {
								savedSlots |= 0x02;
								LoadNext ("SurferSelect");
						}			
				}				
		}
		
		public void OnSlot3 ()
		{
				if (LevelLoadFade.Fading)
						return;
				if (!eraseMode) {
						Global.saveSlotNo = 2;
			
						if ((savedSlots & 0x04) != 0) {
								SurfersManager.Instance.LoadPlayData ();
								LoadNext ("WorldMap");
						} else {
								savedSlots |= 0x04;
								LoadNext ("SurferSelect");
						}			
				}		
		}

		public void OnSlot4 ()
		{
				if (LevelLoadFade.Fading)
						return;
				if (!eraseMode) {
						Global.saveSlotNo = 3;			
						if ((savedSlots & 0x08) != 0) {
								SurfersManager.Instance.LoadPlayData ();
								LoadNext ("WorldMap");
						} else {
								savedSlots |= 0x08;
								LoadNext ("SurferSelect");
						}			
				}		
		}

		/// <summary>
		/// Resets the label and name, clears bit 0 and saves the mask right away, then leaves erase
		/// mode through HideX, which saves the names.
		/// </summary>
		public void OnCheck1 ()
		{
				Debug.Log ("OnCheck1");
				if (LevelLoadFade.Fading)
						return;
				GameObject.Find ("Slot1/Label").GetComponent<UILabel> ().text = "SLOT1";
				savedSlots &= ~0x01;	
				PlayerPrefs.SetInt ("SavedSlots", savedSlots);
				PlayerPrefs.Save ();
				slotNames [0] = "SLOT1";
				HideX ();
				SoundManager.Instance.PlaySE (8);
		}

		public void OnCheck2 ()
		{
				if (LevelLoadFade.Fading)
						return;
				GameObject.Find ("Slot2/Label").GetComponent<UILabel> ().text = "SLOT2";
				savedSlots &= ~0x02;	
				PlayerPrefs.SetInt ("SavedSlots", savedSlots);
				PlayerPrefs.Save ();
				slotNames [1] = "SLOT2";
				HideX ();
				SoundManager.Instance.PlaySE (8);
		}

		public void OnCheck3 ()
		{
				if (LevelLoadFade.Fading)
						return;
				GameObject.Find ("Slot3/Label").GetComponent<UILabel> ().text = "SLOT3";
				savedSlots &= ~0x04;
				PlayerPrefs.SetInt ("SavedSlots", savedSlots);
				PlayerPrefs.Save ();
				slotNames [2] = "SLOT3";
				HideX ();
				SoundManager.Instance.PlaySE (8);
		}
	
		public void OnCheck4 ()
		{
				if (LevelLoadFade.Fading)
						return;
				GameObject.Find ("Slot4/Label").GetComponent<UILabel> ().text = "SLOT4";
				savedSlots &= ~0x08;
				PlayerPrefs.SetInt ("SavedSlots", savedSlots);
				PlayerPrefs.Save ();
				slotNames [3] = "SLOT4";
				HideX ();
				SoundManager.Instance.PlaySE (8);
		}

		/// <summary>
		/// Toggles erase mode. Entering shows the delete buttons and relabels the button CANCEL,
		/// and leaving restores them through HideX.
		/// </summary>
		public void OnErase ()
		{
				if (LevelLoadFade.Fading)
						return;
				if (!eraseMode) {
						eraseMode = true;
						GameObject.Find ("Erase/Label").GetComponent<UILabel> ().text = "CANCEL";
				ShowX ();
				}
				else {
						HideX ();
						SoundManager.Instance.PlaySE (SoundManager.SE_NO.CANCEL);
				}
		}
	
		/// <summary>
		/// Leaves erase mode, puts the label back, hides all four delete buttons and saves
		/// slotNames. Every delete and the first Start rely on this save.
		/// </summary>
		void HideX ()
		{
				eraseMode = false;
				GameObject.Find ("Erase/Label").GetComponent<UILabel> ().text = "DELETE";
		for (int i=0; i<4; i++) {
						delButtons [i].SetActive (false);
				}
				PlayerPrefsX.SetStringArray ("SlotNames", slotNames);

		}

		void ShowX ()
		{
				for (int i=0; i<4; i++) {
						delButtons [i].SetActive (true);
				}
				SoundManager.Instance.PlaySE (SoundManager.SE_NO.DECIDE);
		}

		public void OnBack()
		{
				if (LevelLoadFade.Fading)
						return;
				SoundManager.Instance.PlaySE (SoundManager.SE_NO.CANCEL);
				LevelLoadFade.FadeAndLoadLevel ("Title", 0.5f, 0.5f, Color.white);					
		}
}
