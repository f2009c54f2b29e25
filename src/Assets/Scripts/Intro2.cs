/*
 * Runs the intro, the title screen and a main menu as one state machine driven by Space presses in
 * Update. GameState.menustate picks the entry point: 0 plays the logo and warning first, while any
 * other value starts directly on the menu (state 1). On the menu, menuchoice moves between five
 * items, and the presence of the save file decides which items can be reached. Confirming either
 * starts the cutscene (states 2 to 8) or fades out to another scene. Both paths end by setting
 * nextScreen and screenTransition; the countdown at the bottom of Update then loads that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class Intro2 : ActorFrame {
	GameSprite logo;
	GameSprite title;
	GameSprite warn;
	GameSprite scene1;
	GameSprite scene2;
	GameSprite scene3;
	GameSprite loading;
	GameSprite fader;
	GameSprite shuttertop;
	GameSprite shutterbottom;
	
	GameSprite title2;
	
	Actor textActor;
	GameObject text;
	
	Actor textActor2;
	GameObject text2;
	
	int state = 0;
	float textDelay = 0;
	float nextScreenDelay = 0;
	/// <summary>
	/// Index into mitems of the highlighted menu item, kept in 0..4; item 3 can never be selected.
	/// </summary>
	int menuchoice = 0;
	List<GameSprite> mitems = new List<GameSprite>();
	List<GameSprite> mitems2 = new List<GameSprite>();
	
	string newText = string.Empty;
	/// <summary>
	/// Once screenTransition is set, nextScreenDelay counts down every frame and nextScreen is
	/// loaded when it goes below zero.
	/// </summary>
	string nextScreen = string.Empty;
	bool screenTransition = false;
	
	void SceneObject(GameSprite g) {
		g.SetWH(17.7778f, 10f);
		g.Set("alpha",0);
		AddActor(g,true);
	}
	
	void Start() {
		// A different flag from the inherited lockinput countdown used in this class; this one
		// lives in the shared GameState.
		GameState.lockinput = false;
		fader = DefQuad(new Color(0,0,0,1));
		fader.Set("renderqueue",6000);
		fader.SetLayer(5);
		fader.SetXYWH(0,0,ScreenWidth*2,ScreenHeight*2);
		
		shuttertop = DefQuad(new Color(0,0,0,1));
		shuttertop.Set("renderqueue,3200;valign,1;zoomx,17;zoomy,0;y,4;");
		shutterbottom = DefQuad(new Color(0,0,0,1));
		shutterbottom.Set("renderqueue,3200;valign,0;zoomx,17;zoomy,0;y,-1;");
		
		logo = DefSprite("intro/00 - LOGOSCREEN",1,1);
		title = DefSprite("intro/00 - TITLESCREEN",1,1);
		warn = DefSprite("intro/00 - WARNINGSCREEN",1,1);
		
		scene1 = DefSprite("intro/01 - CUTSCENE1",1,1);
		scene2 = DefSprite("intro/01 - CUTSCENE2",1,1);
		scene3 = DefSprite("intro/01 - CUTSCENE3",1,1);
		
		//m2
		title2 = DefSprite("menu/m2",1,1);
		title2.Set("renderqueue,4001;alpha,0;x,0;y,3;");
		
		loading = DefSprite("intro/loading",1,1);
		loading.Set("renderqueue,6001;alpha,0;x,8.8888;y,-5;halign,1;valign,0;");
		AddActor(loading,true);
		
		SceneObject(logo);
		SceneObject(title);
		SceneObject(warn);
		SceneObject(scene1);
		SceneObject(scene2);
		SceneObject(scene3);
		
		text = Instantiate(GameObject.Find("GameText"),this.transform,true);
		textActor = text.AddComponent<Actor>();
		textActor.Set("renderqueue,4001;x,0;y,-2;zoomx,0.06;zoomy,0.06;alpha,0;");
		textActor.SetLayer(5);
		AddActor(textActor,true);
		
		text.AddComponent<SmartTextMesh>();
		text.GetComponent<SmartTextMesh>().MaxWidth = 12;
		text.GetComponent<SmartTextMesh>().UnwrappedText = "Press Space to Continue";
		
		// A second clone of GameText, left aligned. Case 0 later fills it with a version label
		// shown above the title.
		text2 = Instantiate(GameObject.Find("GameText"),this.transform,true);
		text2.GetComponent<TextMesh>().alignment = TextAlignment.Left;
		textActor2 = text2.AddComponent<Actor>();
		textActor2.Set("renderqueue,4001;x,8;y,-2;zoomx,0.06;zoomy,0.06;alpha,0;");
		textActor2.SetLayer(5);
		AddActor(textActor2,true);
		
		text2.AddComponent<SmartTextMesh>();
		text2.GetComponent<SmartTextMesh>().MaxWidth = 12;
		text2.GetComponent<SmartTextMesh>().UnwrappedText = "Press Space to Continue";
		
		// menustate is set to 1 once the title is passed or a scene is jumped to, so coming back
		// to this scene skips the logo and opens the menu with only a 0.5 s input lock.
		if (GameState.menustate == 0) {
			logo.Set("alpha",1);
			logo.cmd("sleep,2.2;linear,0.5;alpha,0;");
			warn.cmd("sleep,2.7;linear,1;alpha,1;");
			
			textActor.cmd("sleep,4.2;linear,0.5;alpha,1");
			lockinput = 4.7f;
		} else {
			title2.cmd("alpha,1");
			lockinput = 0.5f;
			state = 1;
		}
		// Runs on both paths, so the screen always fades in from black at 0.2 s.
		fader.cmd("sleep,0.2;linear,1;alpha,0;");

		// The order matters: the GUI layer is created, then init_flags runs, then SaveLoad.Load is
		// called.
		GameState.gui = new GameObject().AddComponent<MyGUILayer>();
		GameState.gui.gameObject.name = "GUI";
		RunScript("init_flags");
		SaveLoad.Load();
		
		// Items t1 to t5 are stacked 0.75 apart from y 0.5: 0.5, -0.25, -1, -1.75, -2.5.
		// InvariantCulture keeps the decimal point, since a comma decimal would be read as a
		// separator in the command string.
		for (int x = 0; x < 5; x++) {
			GameSprite t = DefSprite("menu/t"+(x+1),1,1);
			mitems.Add(t);
			t.Set("renderqueue,4001;y,"+(0.5f-x*0.75f).ToString(CultureInfo.InvariantCulture));
			if (GameState.menustate == 1) {
				t.Set("alpha",1.0f);
			} else {
				t.Set("alpha",0);
			}
			AddActor(t,true);
		}
		
		// With a save file present, the menu opens on item 1; otherwise it opens on item 0.
		if (File.Exists(Application.persistentDataPath + "/data.gd")) {
			menuchoice = 1;
		}

	}
	
	void Shutter() {
		shutterbottom.cmd("linear,0.1;zoomy,2.5;sleep,0.05;linear,0.1;zoomy,0;");
		shuttertop.cmd("linear,0.1;zoomy,2.5;sleep,0.05;linear,0.1;zoomy,0;");
	}
	
	void Update() {
		if (lockinput > 0) {
			lockinput -= Time.deltaTime;
		}
		
		// Debug shortcuts that ignore lockinput and state. Left Ctrl+Return jumps to
		// GameState.gotoZone. Right Ctrl+Return runs reset_flags first and always loads Zone1.
		if (HandleKey(KeyCode.LeftControl, true) && HandleKey(KeyCode.Return, true)) {
			GameState.menustate = 1;
			SceneManager.LoadScene(GameState.gotoZone);
		}
		if (HandleKey(KeyCode.RightControl, true) && HandleKey(KeyCode.Return, true)) {
			GameState.menustate = 1;
			RunScript("reset_flags");
			SceneManager.LoadScene("Zone1");
		}
		
		if (state == 1) {
			// A positive vertical axis lowers the index. Item 3 is always skipped (4 goes to 2,
			// and 2 goes to 4). Item 1 is skipped when no save file exists (2 goes to 0, and 0
			// goes to 2).
			if (HandleAxisDown("Vertical",1)) {
				if (menuchoice == 2 && !File.Exists(Application.persistentDataPath + "/data.gd")) {
					menuchoice = 0;
				} else if (menuchoice == 4) {
					menuchoice = 2;
				} else {
					menuchoice--;
				}
			} else if (HandleAxisDown("Vertical",-1)) {
				if (menuchoice == 0 && !File.Exists(Application.persistentDataPath + "/data.gd")) {
					menuchoice = 2;
				} else if (menuchoice == 2) {
					menuchoice = 4;
				} else {
					menuchoice++;
				}
			}
			// Clamps the ends, so moving up from 0 or down from 4 stays put instead of wrapping.
			if (menuchoice < 0) { menuchoice = 0; }
			if (menuchoice > 4) { menuchoice = 4; }
			for (int x = 0; x < mitems.Count; x++) {
				if (menuchoice == x) { 
					// The selected item pulses between about (0.5, 0, 0) and (1, 0.3, 0.3) at 6
					// radians per second of uptime. Item 3, and item 1 without a save file, are
					// dimmed to half alpha to show they cannot be chosen.
					mitems[x].diffuse(new Color(0.75f+0.25f*Mathf.Sin(GameState.Uptime()*6),0.15f+0.15f*Mathf.Sin(GameState.Uptime()*6),0.15f+0.15f*Mathf.Sin(GameState.Uptime()*6),1)); 
				} else {
					if (x == 3 || (x == 1 && !File.Exists(Application.persistentDataPath + "/data.gd"))) {
						mitems[x].diffuse(new Color(1,1,1,0.5f));
					} else {
						mitems[x].diffuse(new Color(1,1,1,1));
					}
				}
			}
		}
		
		// && binds tighter than ||, so Left Shift+Space advances a step even while lockinput is
		// still counting down.
		if (HandleKeyDown(KeyCode.Space, false) && lockinput <= 0 || (HandleKey(KeyCode.LeftShift, false) && HandleKeyDown(KeyCode.Space, false))) {
			switch (state) {
				case 0: {
					warn.cmd("linear,1;alpha,0");
					textActor.cmd("linear,1;alpha,0;sleep,2;y,-4.3;linear,1;alpha,1;");
						textDelay = 1;
						newText = "Press Space";
					title.cmd("sleep,1.3;linear,1;alpha,1");
					lockinput = 2;
					// The title screen is state 100 rather than 1, so Space at the title does not
					// select a menu item.
					state = 100;
					GameState.menustate = 1;
					
					text2.GetComponent<SmartTextMesh>().SetText("version 0.03");
					textActor2.cmd("alpha,0;y,4.3;zoomx,0.04;zoomy,0.04;sleep,1.3;linear,1;alpha,1;");
					break;
				}
				case 100: {
					title.cmd("linear,0.5;alpha,0;");
					// stoptweening cancels the captions' queued fade-ins, so a fast press cannot
					// leave them half visible over the menu.
					textActor2.cmd("stoptweening;linear,0.5;alpha,0;");
					textActor.cmd("stoptweening;linear,1;alpha,0;");
					title2.cmd("sleep,1;linear,0.5;alpha,1");
					for (int x = 0; x < mitems.Count; x++) {
						mitems[x].cmd("sleep,1;linear,0.5;alpha,1;");
					}
					lockinput = 1.5f;
					state = 1;
					break;
				}
				case 1: {
					// Item 0 fades the menu out, resets the flags and starts the cutscene. Items
					// 1, 2 and 4 fade to black and load gotoZone, Gallery or Cheats. Item 3 does
					// nothing.
					if (menuchoice == 0) {
						title2.cmd("linear,2;alpha,0;");
						for (int x = 0; x < mitems.Count; x++) {
							mitems[x].cmd("sleep,1;linear,2;alpha,0;");
						}
						
						RunScript("reset_flags");
						scene1.cmd("sleep,3;linear,0.5;alpha,1");
						textActor.cmd("stoptweening;sleep,3.5;y,-2;linear,0.5;alpha,1;");
							textDelay = 1;
							newText = "“"+"Unfamiliar. Elderly man - looks to be in his late sixties." +
										"\n"+"Bespectacled, sore hip. Pigeon feeding. Seems downtrodden." +
										"\n"+"This is not part of his usual routine.”";
						lockinput = 4;
						state++;
					} else if (menuchoice == 1) {
						fader.cmd("linear,1;alpha,1");
						loading.cmd("linear,1;alpha,1");
						nextScreenDelay = 1.1f;
						screenTransition = true;
						nextScreen = GameState.gotoZone;
						lockinput = 2;
						// State 9 has no case, so further Space presses are ignored while the
						// transition counts down.
						state = 9;
					} else if (menuchoice == 2) {
						fader.cmd("linear,0.3;alpha,1");
						loading.cmd("linear,0.3;alpha,1");
						nextScreenDelay = 0.4f;
						screenTransition = true;
						nextScreen = "Gallery";
						lockinput = 2;
						state = 9;
					} else if (menuchoice == 4) {
						fader.cmd("linear,0.3;alpha,1");
						loading.cmd("linear,0.3;alpha,1");
						nextScreenDelay = 0.4f;
						screenTransition = true;
						nextScreen = "Cheats";
						lockinput = 2;
						state = 9;
					}
					break;
				}
				case 2: {
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"Mark it."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 3: {
					Shutter();
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"Focus at my direction. It's the florist. New hair today; it looks good on her." +
										"\n"+"She's picking up the kids - it's a wednesday, after all." +
										"\n"+"Something has happened, and she looks cheerful. Mark it."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 4: {
					Shutter();
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"Unfamiliar. Humanoid in large trenchcoat and hat. Seems to be in a hurry."+
										"\n"+"Removing headwear -- android."+
										"\n"+"Some non-standard Kiwano model. Drop."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 5: {
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"Unfamiliar. Humanoid -- no, another android. Courier company. Drop."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 6: {
					scene1.cmd("linear,.5;alpha,0;");
					scene2.cmd("sleep,0.5;linear,.5;alpha,1");
					
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"...That's enough for now."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 7: {
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"TWO-HUNDRED AND TWENTY-FIVE IMAGES UPLOADED TO CLOUD STORAGE." +
										"\n"+"REMINDER: EXPANDED STORAGE SUBSCRIPTION ENDS IN FIVE DAYS." +
										"\n"+"WOULD YOU LIKE TO RE-SUBSCRIBE?"+"”";
					lockinput = 1;
					state++;
					break;
				}
				// The cutscene here ends two captions earlier than in the shorter intro; this step
				// fades out and loads Zone1, the same end as a new game.
				case 8: {
					fader.cmd("linear,1;alpha,1");
					loading.cmd("linear,1;alpha,1");
					nextScreenDelay = 1.1f;
					screenTransition = true;
					nextScreen = "Zone1";
					state++;
					break;
				}
			}
		}
		
		// Once the countdown passes zero, LoadScene keeps being called each frame until the new
		// scene replaces this one.
		if (screenTransition) {
			nextScreenDelay -= Time.deltaTime;
			if (nextScreenDelay < 0) {
				SceneManager.LoadScene(nextScreen);
			}
		}
		
		if (textDelay > 0) {
			textDelay -= Time.deltaTime;
		}
		if (textDelay <= 0 && newText != string.Empty) {
			text.GetComponent<SmartTextMesh>().SetText(newText);
			newText = string.Empty;
		}
		
		// Cleared at the end of every Update, after this frame's axis reads.
		GameState.updatedAxes = false;
	}
}
