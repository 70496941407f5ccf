/*
 * Runs the lobby screen where the host picks investigator characters for up to four slots and a
 * connecting client picks one monster, then reports those choices to NetworkInit. Start builds the
 * layout and tables and stores the instance in the static charSelect that the static getters read.
 * Each frame DrawGUI draws either four investigator panels (host) or one monster panel (client);
 * inside each, PortraitControls draws the picture and ArrowControls handles cycling, locking,
 * joining and leaving. Every change to joined or locked state calls CheckConfirm, which recomputes
 * confirmed, updates the blinking message and pushes player order or the monster choice to
 * NetworkInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectGUI : GamepadGUI {

	/// <summary>
	/// Values match the indexes of characterNames, characterDescriptions and the portrait switch,
	/// so a slot's int choice casts straight to this enum.
	/// </summary>
	public enum CharacterName { DETECTIVE = 0, PSYCHIC, PRIEST, JOURNALIST }
	/// <summary>
	/// Values follow monsterNames and the monster portrait switch: 0 werewolf, 1 banshee, 2
	/// vampire, 3 changeling.
	/// </summary>
	public enum MonsterName { WEREWOLF = 0, BANSHEE, VAMPIRE, CHANGELING }

	/// <summary>
	/// Set in Start; every static getter below reads through it, so they need Start to have run
	/// first.
	/// </summary>
	public static CharacterSelectGUI charSelect;

	public Texture2D serverBackground;
	public Texture2D clientBackground;
	public Texture2D detective, priest, psychic, photographer, werewolf, vampire, banshee, changeling;
	public Texture2D greenFrame, blueFrame, redFrame, purpleFrame;

	public Texture2D rightArrow, leftArrow;
	public Texture2D faceplate;
	public Texture2D exit;
	public Texture2D join;
	private Texture2D background;
	private Texture2D playerBackground;

	private Rect backRect, ipRect;

	private Rect p1Rect, p2Rect, p3Rect, p4Rect, monsterRect, monsterPanelRect;
	private Rect arrow1Rect, arrow2Rect, bigArrow1Rect, bigArrow2Rect;

	private Rect backgroundRect, monsterBackgroundRect;

	private Rect picRect, frameRect, confirmRect;
	private Rect joinRect;
	private Rect exitRect;
	private Rect faceplateRect, descriptRect, monsterDescriptRect;
	private GUIStyle normNameStyle, confirmNameStyle, descriptionStyle;

	private float lag = 0.1f;

	public string hostIP;
	private string ipAddress;

	/// <summary>
	/// Indexed by slot (0 to 3): whether a player occupies the slot.
	/// </summary>
	private bool[] playersJoined;
	/// <summary>
	/// Indexed by slot: whether that slot has locked its character.
	/// </summary>
	private bool[] finalized;
	private bool monsterFinalized;

	/// <summary>
	/// Indexed by character rather than slot: true while some slot has locked that character, so no
	/// other slot can show or pick it.
	/// </summary>
	private bool[] finalizedCharacters;
	/// <summary>
	/// Indexed by slot, holding a character index; starting at 0, 1, 2, 3 gives each slot a
	/// different default.
	/// </summary>
	private int[] characterChoices;
	private int monsterChoice;
	public bool confirmed;

	private string[] characterNames, characterDescriptions, monsterNames, monsterDescriptions;


	/// <summary>
	/// Keyed "left"+slot or "right"+slot; true for lag seconds after that arrow fires, then cleared
	/// by Timer, and passed as the last argument of GamepadMappedButton.
	/// </summary>
	private Dictionary<string,bool> visualLag;

	private MessageGUI message;

	private NetworkInit networkInit;

	public bool isServer = true;

	void Start ()
	{
		charSelect = this;

		depth -= 2;

		backRect = new Rect (GUIScreen.targetWidth - 240, GUIScreen.targetHeight - 150, 200, 150);

		characterChoices = new int[4] { 0, 1, 2, 3 };
		finalized = new bool[4];
		finalizedCharacters = new bool[4];

		characterNames = new string[] {"Detective", "Psychic", "Priest", "Journalist"};

		characterDescriptions = new string[] {
			"Detect the location of nearby artifacts to lead your team to victory.",
			"Use your Second Sight to peer through nearby walls.",
			"Inscribe a cross on the ground to ward away the monster.",
			"Use your camera's flash to stun the monster."
		};

		monsterNames = new string[] {"Werewolf", "Banshee", "Dracula", "Changeling"};

		monsterDescriptions = new string[] {
			"This lupine menace excels at hit and run tactics. He has superior speed and a blood-curdling howl that can stop nosey investigators in their tracks.",
			"This ghostly fiend can phase into the ethereal plane to avoid damage and travel through walls. She can deal a large amount of burst damage but her attacks require charging to be effective.",
			"This creature of the night is lurking in the shadows and hungry for blood.  He uses his vampiric powers to gain health when he deals damage.  His manipulates shadows and confusion to make up for his physical fragility.",
			"Not ready for prime time."
		};
	
		normNameStyle = skin.GetStyle("NormalName");
		confirmNameStyle = skin.GetStyle("ConfirmedName");
		descriptionStyle = skin.GetStyle("Description");

		setBackground();

		visualLag = new Dictionary<string, bool>();

		// A 1x1 black pixel at 0.3 alpha, stretched by DrawTexture into a translucent panel behind
		// each slot.
		playerBackground = new Texture2D(1,1);
		playerBackground.SetPixel(0, 0, new Color(0,0,0,0.3f));
		playerBackground.Apply();

		float space = 35;
		// Four panels with five gaps plus double outer margins: the last panel ends at 5*space +
		// 4*width = targetWidth - 2*space, leaving 70 units on each side and 35 between panels.
		float width = (GUIScreen.targetWidth - 7 * space) / 4;
		float top = 100;
		float height = GUIScreen.targetHeight - 1.5f * top;

		p1Rect = new Rect(2 * space, top, width, height);
		p2Rect = new Rect(3 * space + width, top, width, height);
		p3Rect = new Rect(4 * space + 2 * width, top, width, height);
		p4Rect = new Rect(5 * space + 3 * width, top, width, height);

		// These rects are relative to a panel, since they are drawn inside GUI.BeginGroup.
		backgroundRect = new Rect(20, 20, width - 40, height - 100);
		picRect = new Rect(80, 80, width - 158, 420);
		frameRect = new Rect(42, 40, width - 80, 500);
		faceplateRect = new Rect(40, 550, width - 80, 120);
		descriptRect = new Rect(30, 690, width - 60, height - 710);

		joinRect = new Rect(width - 61, 0, 60, 60);
		confirmRect = new Rect(50, 20, width - 100, 70);

		arrow1Rect = new Rect(5, 255, 50, 75);
		arrow2Rect = new Rect(width - 56, 251, 50, 75);
		bigArrow1Rect = new Rect(0, 255, 60, 82);
		bigArrow2Rect = new Rect(width - 61, 251, 60, 82);

		// The monster panel is twice a slot's width and centred, with the portrait in its middle
		// half so the same slot-sized rects fit.
		width = width * 2;

		monsterPanelRect = new Rect(GUIScreen.screenCenter.x - 0.5f * width, top, width, height);
		monsterRect = new Rect(0.25f*width, 0, 0.5f*width, height);
		monsterDescriptRect = new Rect(30, 690, width - 60, height - 710);
		monsterBackgroundRect = new Rect(20, 20, width - 40, height - 100);

		playersJoined = new bool[4];

		ipRect = new Rect(15, GUIScreen.targetHeight - top, 600, top);
		ipAddress = Network.player.ipAddress;

		networkInit = GlobalData.Get(GlobalData.Tags.NetworkInit).GetComponent<NetworkInit>();
	}

	public void NewMessage()
	{
		if (message != null)
		{
			Destroy(message);
		}

		message = gameObject.AddComponent<MessageGUI>();

		message.message = "Press 'A' to select a character";
		message.messageRect = new Rect(0, 0, GUIScreen.targetWidth, 100);
		message.skin = skin;
	}

	/// <summary>
	/// Rebuilds the message and background before fading in, because isServer may have changed
	/// since Start; the blink only begins once the fade has finished.
	/// </summary>
	public override IEnumerator Enable (float time)
	{
		NewMessage();
		setBackground();

		yield return StartCoroutine(FadeIn(0.01f));
		StartCoroutine(MessageBlink());
		networkInit.createServer();
	}

	/// <summary>
	/// Stores the role in PlayerPrefs as "server" = 1 or 0 along with picking the backdrop.
	/// </summary>
	private void setBackground()
	{
		if (isServer)
		{
			background = serverBackground;

			PlayerPrefs.SetInt("server", 1);
		}
		else
		{
			background = clientBackground;

			PlayerPrefs.SetInt("server", 0);
		}
	}

	public override void Render()
	{
		DrawGUI();
	}

	protected override void DrawGUI ()
	{
		// Draw order matters: background first, then panels, so later textures cover earlier ones.
		GUI.DrawTexture(new Rect(0, 0, GUIScreen.targetWidth, GUIScreen.targetHeight), background);

		if (isServer)
		{
			GUI.Label(ipRect, "IP: " + ipAddress);
		}
		else
		{
			GUI.Label(ipRect, "Host IP: " + hostIP);
		}

		// Mouse-only Back button; with a gamepad, leaving goes through the mapped "back" inputs in
		// ArrowControls.
		if (!isGamepad && GamepadButton(backRect, "Back", 2))
		{
			StartCoroutine(Back());
		}

		if (isServer)
		{
			// Draw Characters to Choose From

			GUI.BeginGroup(p1Rect);
			// Within each group the portrait is drawn before the frame and faceplate, so the frame
			// overlays it, and ArrowControls comes last so its labels and buttons sit on top.
			GUI.DrawTexture(backgroundRect, playerBackground);
				PortraitControls(0);
				GUI.DrawTexture(frameRect, blueFrame);
				GUI.DrawTexture(faceplateRect, faceplate);
				ArrowControls(0);
			GUI.EndGroup();

			GUI.BeginGroup(p2Rect);
			GUI.DrawTexture(backgroundRect, playerBackground);
				PortraitControls(1);
				GUI.DrawTexture(frameRect, greenFrame);
				GUI.DrawTexture(faceplateRect, faceplate);
				ArrowControls(1);
			GUI.EndGroup();

			GUI.BeginGroup(p3Rect);
				GUI.DrawTexture(backgroundRect, playerBackground);
				PortraitControls(2);
				GUI.DrawTexture(frameRect, redFrame);
				GUI.DrawTexture(faceplateRect, faceplate);
				ArrowControls(2);
			GUI.EndGroup();

			GUI.BeginGroup(p4Rect);
				GUI.DrawTexture(backgroundRect, playerBackground);
				PortraitControls(3);
				GUI.DrawTexture(frameRect, purpleFrame);
				GUI.DrawTexture(faceplateRect, faceplate);
				ArrowControls(3);
			GUI.EndGroup();
		}
		else
		{
			// The client sees one monster panel and always uses slot index 0 for input.
			GUI.BeginGroup(monsterPanelRect);
				GUI.DrawTexture(monsterBackgroundRect, playerBackground);
				GUI.BeginGroup(monsterRect);
					PortraitControls(0);
					GUI.DrawTexture(frameRect, redFrame);
					GUI.DrawTexture(faceplateRect, faceplate);
					ArrowControls(0);
				GUI.EndGroup();
			GUI.Label(monsterDescriptRect, monsterDescriptions[monsterChoice], descriptionStyle);
			GUI.EndGroup();
		}
	}

	private void PortraitControls(int index)
	{
		if (isServer)
		{
			if (playersJoined[index])
			{
				// If another slot has locked the character this unlocked slot is showing, it moves
				// on by one each frame it is drawn until it lands on a free one, e.g. choice 1
				// locked elsewhere becomes 2.
				if (!finalized[index] && finalizedCharacters[characterChoices[index]])
				{
					characterChoices[index]++;
					characterChoices[index] %= 4;
				}

				switch (characterChoices[index])
				{
					case 0:
						GUI.DrawTexture(picRect, detective);
						break;
					case 1:
						GUI.DrawTexture(picRect, psychic);
						break;
					case 2:
						GUI.DrawTexture(picRect, priest);
						break;
					case 3: 
						GUI.DrawTexture(picRect, photographer);
						break;
				}
			}
		}
		else
		{
			switch (monsterChoice)
			{
				case 0:
					GUI.DrawTexture(picRect, werewolf);
					break;
				case 1:
					GUI.DrawTexture(picRect, banshee);
					break;
				case 2:
					GUI.DrawTexture(picRect, vampire);
					break;
				case 3:
					GUI.DrawTexture(picRect, changeling);
					break;
			}
		}

		// Runs on every portrait draw once the host is confirmed, so the game starts as soon as
		// NetworkInit reports the monster ready.
		if (confirmed && isServer)
		{
			if (networkInit.MonsterIsReady ())
			{
				networkInit.StartGameAsServer ();
			}
		}

	}

	/// <summary>
	/// Three host states per slot: joined and choosing (arrows, lock, leave), joined and locked
	/// (unlock), or empty (join); the client has choosing and confirmed.
	/// </summary>
	private void ArrowControls(int index)
	{
		if (isServer)
		{
			if (playersJoined[index] && !finalized[index])
			{
				if (!visualLag.ContainsKey("left"+index))
				{
					visualLag.Add("left"+index, false);
				}
				bool left = visualLag["left"+index];

				if (GamepadMappedButton(arrow1Rect, leftArrow, "moveLeft", index, bigArrow1Rect, left) )
				{
					// Left wraps from 0 to 3, then keeps stepping left past locked characters;
					// e.g. from 1 with 0 locked it moves to 0, then to 3.
					characterChoices[index]--;

					if (characterChoices[index] < 0)
					{
						characterChoices[index] += 4;
					}

					while (finalizedCharacters[characterChoices[index]])
					{
						characterChoices[index]--;
						if (characterChoices[index] < 0)
						{
							characterChoices[index] += 4;
						}
					}

					visualLag["left"+index] = true;
					StartCoroutine(Timer("left"+index));
				}

				if (!visualLag.ContainsKey("right"+index))
				{
					visualLag.Add("right"+index, false);
				}
				bool right = visualLag["right"+index];

				if (GamepadMappedButton(arrow2Rect, rightArrow, "moveRight", index, bigArrow2Rect, right) )
				{
					// Right wraps from 3 to 0 via modulo and skips locked characters the same way.
					characterChoices[index]++;
					characterChoices[index] %= 4;

					while (finalizedCharacters[characterChoices[index]])
					{
						characterChoices[index]++;
						characterChoices[index] %= 4;
					}

					visualLag["right"+index] = true;
					StartCoroutine(Timer("right"+index));
				}

				GUI.Label(faceplateRect, characterNames[characterChoices[index]], normNameStyle);
				GUI.Label(descriptRect, characterDescriptions[characterChoices[index]], descriptionStyle);

				// "interact" locks the current character for this slot and marks it taken so other
				// slots step off it.
				if (GamepadMappedButton(new Rect(0,0,0,0), exit, "interact", index, joinRect, false) )
				{
					finalized[index] = true;
					finalizedCharacters[characterChoices[index]] = true;

					CheckConfirm();
				}

				if (!isGamepad && GamepadButton(confirmRect, "Confirm", 0))
				{
					finalized[index] = true;
					finalizedCharacters[characterChoices[index]] = true;

					CheckConfirm();
				}

				// Back on a choosing slot clears its joined flag and rechecks readiness.
				if (GamepadMappedButton(new Rect(0,0,0,0), exit, "back", index,joinRect, false) )
				{
					if (!playersJoined[0] && !playersJoined[1] && !playersJoined[2] && !playersJoined[3])
					{
						print("No one is joined");
						StartCoroutine(Back());
					}
					else
					{
						playersJoined[index] = false;
					}

					CheckConfirm();
				}

				// With the mouse, leaving slot 1, 2 or 3 also clears every later slot, releasing the
				// characters they locked. This keeps the joined slots contiguous from slot 0.
				if (!isGamepad && index != 0 && GamepadMappedButton(joinRect, exit, "back", index,joinRect, false) )
				{
					// Releases a character only for slots that had locked one, so a choosing
					// slot's shown character is not freed by mistake.
					for (int i = index; i < 4; i++)
					{
						if (finalized[i])
							finalizedCharacters[characterChoices[i]] = false;
						playersJoined[i] = false;
						finalized[i] = false;
					}
					
					CheckConfirm();
				}
			}
			else if (playersJoined[index])
			{
				GUI.Label(faceplateRect, characterNames[characterChoices[index]], confirmNameStyle);
				GUI.Label(descriptRect, characterDescriptions[characterChoices[index]], descriptionStyle);

				// Unlocking clears confirmed, frees the character for others and lets CheckConfirm
				// recompute everything.
				if (GamepadMappedButton(joinRect, exit, "back", index,joinRect, false) )
				{
					confirmed = false;
					finalized[index] = false;
					finalizedCharacters[characterChoices[index]] = false;

					CheckConfirm();
				}
			}
			else
			{
				GUI.DrawTexture(backgroundRect, playerBackground);

				GUI.DrawTexture(backgroundRect, playerBackground);
				// With the mouse, a slot can be joined only if the previous one is joined, so
				// slots fill in order from 0; gamepads can join any slot.
				if(!isGamepad && ((index != 0 && playersJoined[index - 1]) || index == 0))
				{
					if (GamepadMappedButton(joinRect, join, "interact", index,joinRect, false) )
					{
						playersJoined[index] = true;

						CheckConfirm();
					}
				}
				if (isGamepad)
				{
					if (GamepadMappedButton(joinRect, join, "interact", index,joinRect, false) )
					{
						playersJoined[index] = true;

						CheckConfirm();
					}
					// On an empty slot, gamepad back leaves the screen through Back when no slot
					// is joined.
					if (GamepadMappedButton(new Rect(0,0,0,0), exit, "back", index,joinRect, false) )
					{
						if (!playersJoined[0] && !playersJoined[1] && !playersJoined[2] && !playersJoined[3])
						{
							print("No one is joined");
							StartCoroutine(Back());
						}
						else
						{
							playersJoined[index] = false;
						}

						CheckConfirm();
					}

				}
			}
		}
		else
		{
			if (!confirmed)
			{
				if (!visualLag.ContainsKey("left"+index))
				{
					visualLag.Add("left"+index, false);
				}
				bool left = visualLag["left"+index];

				if (GamepadMappedButton(arrow1Rect, leftArrow, "moveLeft", index, bigArrow1Rect, left) )
				{
					// Arrows cycle monsterChoice through 0, 1 and 2 only: right from 2 gives 3 % 3
					// = 0, left from 0 gives -1 + 3 = 2.
					monsterChoice--;
					
					if (monsterChoice < 0)
					{
						monsterChoice += 3;
					}
					
					visualLag["left"+index] = true;
					StartCoroutine(Timer("left"+index));
				}

				if (!visualLag.ContainsKey("right"+index))
				{
					visualLag.Add("right"+index, false);
				}
				bool right = visualLag["right"+index];

				if (GamepadMappedButton(arrow2Rect, rightArrow, "moveRight", index, bigArrow2Rect, right) )
				{
					monsterChoice++;
					monsterChoice %= 3;
					
					visualLag["right"+index] = true;
					StartCoroutine(Timer("right"+index));
				}

				GUI.Label(faceplateRect, monsterNames[monsterChoice], normNameStyle);

				if (GamepadMappedButton(new Rect(0,0,0,0), exit, "interact", index, joinRect, false))
				{
					confirmed = true;

					CheckConfirm();
				}

				if (!isGamepad && GamepadButton(confirmRect, "Confirm", 0))
				{
					confirmed = true;

					CheckConfirm();
				}
				// Back before confirming leaves the lobby, which disconnects the client in Back.
				if (GamepadMappedButton(new Rect(0,0,0,0), exit, "back", index, joinRect, false) )
				{
					StartCoroutine(Back());
				}
			}
			else
			{
				GUI.Label(faceplateRect, monsterNames[monsterChoice], confirmNameStyle);

				if (GamepadMappedButton(joinRect, exit, "back", index,joinRect, false) )
				{
					confirmed = false;

					CheckConfirm();
				}
			}
		}
	}

	/// <summary>
	/// Toggles the message on and off every 0.6 s while this screen stays displayed.
	/// </summary>
	IEnumerator MessageBlink()
	{
		while(displayed)
		{
			yield return StartCoroutine(message.Enable(0.6f));
			yield return StartCoroutine(message.Disable(0.6f));
		}
	}

	IEnumerator Timer(string control)
	{
		yield return new WaitForSeconds(lag);

		visualLag[control] = false;
	}

	/// <summary>
	/// Disable runs alongside rather than awaited, so this screen fades out while the previous
	/// screen fades in; the host tears down its server, the client disconnects.
	/// </summary>
	IEnumerator Back ()
	{
		StartCoroutine(Disable(0.3f));

		if (isServer)
		{

			networkInit.destroyServer();
			yield return StartCoroutine(gameObject.GetComponent<ChooseNetworkGUI>().FadeIn(0.3f));
		}
		else
		{
			networkInit.disconnectClient();
			yield return StartCoroutine(gameObject.GetComponent<InputIPGUI>().FadeIn(0.3f));
		}
	}

	/// <summary>
	/// Host rule: confirmed only if every joined slot is locked, at least one slot is joined, and
	/// no locked slot follows an empty one. Example: joined [T,F,T,F] with slots 0 and 2 locked
	/// sets missed at slot 1, then misordered at slot 2, so confirmed is false and the out-of-order
	/// message wins.
	/// </summary>
	private void CheckConfirm()
	{
		networkInit = GlobalData.Get(GlobalData.Tags.NetworkInit).GetComponent<NetworkInit>();
		if (isServer)
		{
			confirmed = true;
			bool missed = false;
			bool misordered = false;
			bool foundAPlayer = false;

			for (int i = 0; i < 4; i++)
			{
				foundAPlayer = foundAPlayer || playersJoined[i];
				if (!finalized[i] && playersJoined[i])
				{
					confirmed = false;
				}
				else if (finalized[i] && playersJoined[i] && missed)
				{
					misordered = true;
				}

				if (!playersJoined[i])
				{
					missed = true;
				}
			}

			confirmed = confirmed && !misordered && foundAPlayer;

			if (confirmed)
			{
				Debug.Log ("Server Confirmed");
				message.message = "Waiting For Opponent";

				{
					CharacterName[] choices = GetCharacterSelections();

					// The players list is sized one larger than the number of locked characters.
					networkInit.AdjustLengthOfPlayersList (choices.Length + 1);
					networkInit.SetPlayerOrder (choices);

					if (networkInit.MonsterIsReady ())
					{
						networkInit.StartGameAsServer ();
					}
				}
			}
			else
			{
				Debug.Log("Server No Longer Confirmed");
				message.message = "Press 'A' to select a character";
			}

			if (misordered)
			{
				message.message = "Characters out of order.";
			}
		}
		else
		{
			// The client stores the host IP in PlayerPrefs and sends its monster or an unconfirm
			// to NetworkInit only after the server has confirmed the connection.
			if (confirmed)
			{
				message.message = "Waiting For Opponent"; 

				PlayerPrefs.SetString("hostip", hostIP);

				Debug.Log("Monster Confirmed");

				if (networkInit.ConnectionConfirmedByServer())
				{
					networkInit.SetMonster((int)GetMonsterSelection());
					networkInit.ClientConfirmedReady();
				}
			}
			else
			{
				Debug.Log("Monster No Longer Confirmed");
				message.message = "Press 'A' to select a character";

				if (networkInit.ConnectionConfirmedByServer())
				{
					networkInit.ClientUnconfirmed();
				}
			}
		}
	}

	IEnumerator startServer()
	{
		yield return StartCoroutine(FadeOut(0.3f));

		networkInit.ServerStartGame();
	}

	/// <summary>
	/// Counts locked slots, then reads that many choices from slot 0 upward, which relies on locked
	/// slots being contiguous as CheckConfirm requires. E.g. finalized [T,T,F,F] with choices
	/// [2,0,1,3] returns PRIEST, DETECTIVE.
	/// </summary>
	public static CharacterName[] GetCharacterSelections()
	{
		int[] choices = charSelect.characterChoices;
		bool[] finalized = charSelect.finalized;

		int players = 0;
		foreach (bool f in finalized)
		{
			if (f)
			{
				players++;
			}
		}

		CharacterName[] names = new CharacterName[players];

		for (int i = 0; i < names.Length; i++)
		{
			names[i] = (CharacterName) choices[i];
		}

		return names;
	}

	public static MonsterName GetMonsterSelection()
	{
		Debug.Log ("Monster Choice is..."+ charSelect.monsterChoice);
		return (MonsterName) charSelect.monsterChoice;
	}

	public static string GetHostIP()
	{
		return charSelect.hostIP;
	}

	/// <summary>
	/// Returns whatever CheckConfirm last stored in confirmed, which on the host reflects the
	/// investigators rather than the monster.
	/// </summary>
	public static bool IsMonsterReady()
	{
		return charSelect.confirmed;
	}

	public static bool ArePlayersReady()
	{
		bool[] finalized = charSelect.finalized;
		// True only when all four slots have locked a character.
		return finalized[0] && finalized[1] && finalized[2] && finalized[3];
	}

	/// <summary>
	/// Resends the same data as CheckConfirm, but chooses the side from Network.isServer and
	/// Network.isClient instead of the isServer field.
	/// </summary>
	public void SyncKeyInfo()
	{
		if (Network.isServer)
		{
			CharacterName[] choices = GetCharacterSelections();

			networkInit.AdjustLengthOfPlayersList(choices.Length + 1);
			networkInit.SetPlayerOrder(choices);
		}
		else if (Network.isClient)
		{
			Debug.Log("Monster Confirmed");

			networkInit.SetMonster((int)GetMonsterSelection());
		}
	}
}
