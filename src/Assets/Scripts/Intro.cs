/*
 * Plays the opening sequence as a small state machine: Start builds every sprite hidden and times
 * the logo, warning and prompt fade-ins, then each Space press in Update advances state by one
 * step. Each step swaps images and queues the next caption, so the sequence runs warning, title,
 * three cutscene images with dialogue, and finally a fade into the Sandbox scene. Two countdowns
 * are shared between steps: lockinput ignores Space until the current fades finish, and textDelay
 * holds newText back until the caption has faded out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : ActorFrame {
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
	
	Actor textActor;
	GameObject text;
	
	int state = 0;
	float textDelay = 0;
	float nextScreenDelay = 0;
	
	string newText = string.Empty;
	
	/// <summary>
	/// Sizes a full-screen image at 17.7778 x 10 (17.7778 / 10 = 16:9), hides it with alpha 0 and
	/// registers it, so each scene image waits invisibly until a cmd fades it in.
	/// </summary>
	void SceneObject(GameSprite g) {
		g.SetWH(17.7778f, 10f);
		g.Set("alpha",0);
		AddActor(g,true);
	}
	
	void Start() {
		// Black quad twice the screen size at renderqueue 6000, so it covers everything except the
		// loading sprite at 6001; it starts opaque and is faded away to reveal the logo, then
		// faded back in at the end.
		fader = DefQuad(new Color(0,0,0,1));
		fader.Set("renderqueue",6000);
		fader.SetLayer(5);
		fader.SetXYWH(0,0,ScreenWidth*2,ScreenHeight*2);
		
		// The two black shutter bars start with zoomy 0 and stay invisible until Shutter scales
		// them.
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
		
		loading = DefSprite("intro/loading",1,1);
		// Kept above the fader (6001 vs 6000), so it stays visible while the screen goes black
		// before the scene change.
		loading.Set("renderqueue,6001;alpha,0;x,8.8888;y,-5;halign,1;valign,0;");
		AddActor(loading,true);
		
		SceneObject(logo);
		SceneObject(title);
		SceneObject(warn);
		SceneObject(scene1);
		SceneObject(scene2);
		SceneObject(scene3);
		
		// The caption is a clone of the scene's GameText object, so that object must exist in the
		// scene when Start runs.
		text = Instantiate(GameObject.Find("GameText"),this.transform,true);
		textActor = text.AddComponent<Actor>();
		textActor.Set("renderqueue,4001;x,0;y,-2;zoomx,0.06;zoomy,0.06;alpha,0;");
		textActor.SetLayer(5);
		AddActor(textActor,true);
		
		// Captions are set through SmartTextMesh, wrapped at MaxWidth 12; the prompt here is the
		// first text shown.
		text.AddComponent<SmartTextMesh>();
		text.GetComponent<SmartTextMesh>().MaxWidth = 12;
		text.GetComponent<SmartTextMesh>().UnwrappedText = "Press Space to Continue";
		
		// The delays chain together: the logo fades out from 2.2 to 2.7 s, the warning fades in
		// from 2.7 s, and the prompt finishes fading in at 4.2 + 0.5 = 4.7 s.
		logo.Set("alpha",1);
		fader.cmd("sleep,0.2;linear,1;alpha,0;");
		logo.cmd("sleep,2.2;linear,0.5;alpha,0;");
		warn.cmd("sleep,2.7;linear,1;alpha,1;");
		
		textActor.cmd("sleep,4.2;linear,0.5;alpha,1");
		// Matches the prompt's 4.7 s fade-in, so Space is ignored until the prompt is fully
		// visible.
		lockinput = 4.7f;
	}
	
	/// <summary>
	/// Both bars grow to zoomy 2.5 and shrink back, about 0.1 + 0.05 + 0.1 = 0.25 s in all, like a
	/// camera shutter closing on a photo.
	/// </summary>
	void Shutter() {
		shutterbottom.cmd("linear,0.1;zoomy,2.5;sleep,0.05;linear,0.1;zoomy,0;");
		shuttertop.cmd("linear,0.1;zoomy,2.5;sleep,0.05;linear,0.1;zoomy,0;");
	}
	
	void Update() {
		// Counts down in seconds every frame; each step below reloads it to block Space until its
		// own fades end.
		if (lockinput > 0) {
			lockinput -= Time.deltaTime;
		}
		
		// Ctrl+Return skips the whole intro straight to Sandbox, and it is not held back by
		// lockinput.
		if (HandleKey(KeyCode.LeftControl, true) && HandleKeyDown(KeyCode.Return, true)) {
			SceneManager.LoadScene("Sandbox");
		}
		
		// Only one step runs per key press; state picks the step and each case increments it, so
		// the steps must stay numbered in order.
		if (HandleKeyDown(KeyCode.Space, false) && lockinput <= 0) {
			switch (state) {
				case 0: {
					warn.cmd("linear,1;alpha,0");
					// The caption fades out for 1 s; textDelay 1 makes the text swap at the moment
					// it is invisible, and it fades back in at the new y position after the 2 s
					// sleep.
					textActor.cmd("linear,1;alpha,0;sleep,2;y,-4.3;linear,1;alpha,1;");
						textDelay = 1;
						newText = "Press Space";
					title.cmd("sleep,1.3;linear,1;alpha,1");
					lockinput = 2;
					state++;
					break;
				}
				case 1: {
					title.cmd("linear,2;alpha,0;");
					scene1.cmd("sleep,3;linear,0.5;alpha,1");
					// stoptweening drops any fade still queued on the caption before the new
					// sequence is added.
					textActor.cmd("stoptweening;linear,1;alpha,0;sleep,2.5;y,-2;linear,0.5;alpha,1;");
						textDelay = 1;
						newText = "“"+"Unfamiliar. Elderly man - looks to be in his late sixties." +
									"\n"+"Bespectacled, sore hip. Pigeon feeding. Seems downtrodden." +
									"\n"+"This is not part of his usual routine.”";
					lockinput = 4;
					state++;
					break;
				}
				case 2: {
					// Steps 2 to 12 use the same pattern: a 0.5 s fade-out, textDelay 0.5 so the
					// swap lands while the text is hidden, then a 0.5 s fade-in, with Space locked
					// for 1 s.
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
				case 8: {
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"Sounds like quite the haul, clickbait. You have room for a few more?"+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 9: {
					scene2.cmd("linear,0.5;alpha,0;");
					scene3.cmd("sleep,0.5;linear,0.5;alpha,1");
					
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"..."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 10: {
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“" + "I'll take that as a yes." +
										"\n"+"Wish you'd talk to your assistant as much as you do your camera, though."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 11: {
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“"+"...The roof."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 12: {
					textActor.cmd("linear,0.5;alpha,0;sleep,0.05;linear,0.5;alpha,1;");
						textDelay = 0.5f;
						newText = "“" + "Alright, don't get your circuits in a twist." +
										"\n"+"Let's climb down, and I'll give you the details."+"”";
					lockinput = 1;
					state++;
					break;
				}
				case 13: {
					// The last step sets no new caption; it fades to black, shows the loading
					// sprite and gives the fade 1.1 s to finish before the scene loads.
					fader.cmd("linear,1;alpha,1");
					loading.cmd("linear,1;alpha,1");
					nextScreenDelay = 1.1f;
					state++;
					break;
				}
			}
		}
		
		// State 14 has no case in the switch, so Space does nothing here; only the countdown runs
		// until Sandbox loads.
		if (state == 14) {
			nextScreenDelay -= Time.deltaTime;
			if (nextScreenDelay < 0) {
				SceneManager.LoadScene("Sandbox");
			}
		}
		
		if (textDelay > 0) {
			textDelay -= Time.deltaTime;
		}
		// newText is cleared once it has been applied, so SetText runs once for each caption a
		// step queues.
		if (textDelay <= 0 && newText != string.Empty) {
			text.GetComponent<SmartTextMesh>().SetText(newText);
			newText = string.Empty;
		}
	}
}
