/*
 * Drives the player character of a side-on platformer, one Update per frame. It reads input
 * through gated wrappers and turns it into horizontal and vertical speed. It resolves those
 * against the walls, ceiling, ground and ladder lists of the Level component that Awake caches. A
 * set of flags (onGround, onLadder, onWall, ledgeHang, busy) together with the current animation
 * name acts as a state machine. Timed moves such as climbing over a top, landing and the jump
 * crouch set lockinput and an animation, then finish on the frame lockinput has counted down to
 * zero. At the end of each frame the position and facing are pushed to the sprite and the hitbox
 * is rebuilt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : Character {

	Level gc;

	/// <summary>
	/// Returns false while a dialog or minigame is open; otherwise it forwards to the two-argument
	/// overload with false.
	/// </summary>
	public bool HandleKey(KeyCode k) {
		if (GameState.dialog || GameState.minigame)
			return false;
		
		return HandleKey(k, false);
	}

	public bool HandleKeyDown(KeyCode k) {
		if (GameState.dialog || GameState.minigame)
			return false;
		
		return HandleKeyDown(k, false);
	}

	/// <summary>
	/// Update's HandleAxis calls resolve here, so all movement, climbing and jump input reads as
	/// not held while a dialog or minigame is active.
	/// </summary>
	public bool HandleAxis(string s, float dir = 1, bool force = false)
	{
		if (GameState.dialog || GameState.minigame)
			return false;
		
		return base.HandleAxis(s, dir, force);
	}

	public bool HandleAxisDown(string s, float dir = 1, bool force = false)
	{
		if (GameState.dialog || GameState.minigame)
			return false;
		
		return base.HandleAxisDown(s, dir, force);
	}

	void Awake()
	{
		
		base.Awake();
		// GameObject.Find returns null when no object has this name, and GetComponent on that null
		// throws, so the scene must contain it.
		gc = GameObject.Find("GameplayControl").GetComponent<Level>();
		// The hitbox is centred on x with its bottom at y, so y is the feet: at x=0, y=0 it spans
		// (-0.5,0) to (0.5,2.8).
		hitbox.min = new Vector3(x - playerWidth/2, y , 0);
		hitbox.max = new Vector3(x + playerWidth/2, y + playerHeight , 0);
		/////////////////////////////anims
		GameSprite thing = DefSprite("mc_new/idle", 1,1);
		thing.AddAnim("idle",  0, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"idle",true);

		thing = DefSprite("mc_new/walk", 4,2);
		thing.AddAnim("walk", new int[]{0,1,2,3,4,5,6,7}, 0.11f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"walk",true);

		thing = DefSprite("mc_new/runBeta", 2,1);
		thing.AddAnim("run2", new int[]{0,1}, 0.09f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"run2",true);

		thing = DefSprite("mc_new/run", 4,2);
		thing.AddAnim("run", new int[]{0,1,2,3,4,5,6,7}, 0.10f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		// Run and the climb sheets add their own x or y offsets on top of the shared settings.
		thing.Set("x", -0.15f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"run",true);

		thing = DefSprite("mc_new/fall", 3,1);
		thing.AddAnim("fall", new int[]{0,1,2}, 0.12f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"fall",true);

		thing = DefSprite("mc_new/kneebend", 5,1);
		thing.AddAnim("kneebend", new int[]{0,1,2,3,4}, 0.08f, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"kneebend",true);

		thing = DefSprite("mc_new/jumpVertical", 2,1);
		thing.AddAnim("jumpvertical", new int[]{0,1}, 0.12f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"jumpvertical",true);

		thing = DefSprite("mc_new/climbBack", 4,2);
		// The loop starts at frame 2 and wraps to 0 and 1.
		thing.AddAnim("climbL", new int[]{2,3,4,5,6,0,1}, 0.12f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.Set("x", -0.15f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"climbL",true);

		thing = DefSprite("mc_new/climbBackTop", 3,2);
		thing.AddAnim("climbLTop", new int[]{0,1,2,3,4}, 0.125f, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.Set("x", 0.4f);
		thing.Set("y", -0f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"climbLTop",true);

		thing = DefSprite("mc_new/climb", 4,2);
		thing.AddAnim("climbW", new int[]{2,3,4,5,6,0,1}, 0.12f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.Set("x", -0.2f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"climbW",true);

		thing = DefSprite("mc_new/climbSideTop", 4,2);
		thing.AddAnim("climbWTop", new int[]{0,1,2,3,4,5,6,7}, 0.1f, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.Set("x", 0.7f);
		thing.Set("y", 0.3f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"climbWTop",true);

		thing = DefSprite("mc_new/hang1", 3,1);
		thing.AddAnim("ledgeHang", new int[]{0,1,2,1}, 0.2f, true);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"ledgeHang",true);

		thing = DefSprite("mc_new/grab1", 3,1);
		thing.AddAnim("ledgeGrab", new int[]{0,1,2}, 0.1f, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"ledgeGrab",true);

		thing = DefSprite("mc_new/grab2", 4,1);
		thing.AddAnim("sideGrab", new int[]{0,1,2}, 0.1f, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"sideGrab",true);

		// Reuses the grab2 sheet but holds only frame 3, the frame that sideGrab's 0–2 sequence
		// stops short of.
		thing = DefSprite("mc_new/grab2", 4,1);
		thing.AddAnim("sideHang", 3, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"sideHang",true);

		thing = DefSprite("mc_new/land",3,2);
		thing.AddAnim("land", new int[]{0,1,2,3,4,5}, 0.08f, false);
		thing.Set("valign", 0.09f);
		thing.Set("zoomx", 1.7f);
		thing.Set("zoomy", 1.7f);
		thing.diffuse(new Color(0.5f,0.6f,0.8f,1.0f));
		thing.Set("renderqueue,3001");
		thing.RecalculateBounds();
		AddSprite(thing,"land",true);
	}

	/// <summary>
	/// Gravity in units per second squared, and the fall speed cap.
	/// </summary>
	public float yaccel = 40;
	public float maxyspd = 40;

	/// <summary>
	/// Update copies the land or air pair into xaccel/maxxspd each frame: 50 and 3.7 on the ground,
	/// but only 5 and 0.5 in the air.
	/// </summary>
	public float landaccel = 50;
	public float airaccel = 5;
	public float xaccel;
	public float maxxspdland = 3.7f;
	public float maxxspdair = 0.5f;
	public float maxxspd;
	public float jumpheight = 16;
	public float climbspd = 2.7f;
	/// <summary>
	/// getOff counts seconds spent pushing away from a wall; the player lets go once it reaches
	/// getOffDelay. getOffDelay goes back to 0.3 whenever the away direction is not held.
	/// </summary>
	public float yspd, xspd, getOff, getOffDelay = 0.3f;
	public float x, y;
	/// <summary>
	/// Jump grace time: set to 0.1 on each ground contact and drained while airborne.
	/// </summary>
	public float canjump;
	public float xscale = 1;
	/// <summary>
	/// Direction of the current climb-over move: 1 means up over a top, -1 means down onto a ladder
	/// or wall. It decides which branch runs when the move's lock expires.
	/// </summary>
	public int climbDir = 1;
	public bool onWall, hitWall;
	public bool onGround, onLadder;
	public bool atEdgeL, atEdgeR;
	public bool canLetGo;
	public float climbTime;
	public Hitbox myLadder, myWall, myGround;
	public bool ledgeHang;
	public bool atEdgeLClimbable, atEdgeRClimbable;
	public bool busy, jumped;
	/// <summary>
	/// playerHeight and playerWidth size the hitbox and set every collision probe offset in Update.
	/// </summary>
	public string curanim = "idle";
	public float playerHeight = 2.8f;
	public float playerWidth = 1f; 
	/// <summary>
	/// Seconds since Cancel started the quit fade.
	/// </summary>
	float quittime;
	bool quitting;
	void Update()
	{
		// Most timed branches below wait for lockinput <= 0, so this countdown is what ends
		// climbs, landings and the jump crouch.
		if (lockinput > 0)
			lockinput -= Time.deltaTime;

		if(onGround)
		{
			xaccel = landaccel;
			maxxspd = maxxspdland;
		}
		else
		{
			xaccel = airaccel;
			maxxspd = maxxspdair;
		}
		// With FastRun on, the land top speed also applies in the air.
		if (GameState.cheats["FastRun"] > 0)
		{
			maxxspd = maxxspdland;
		}

		// Cancel fades out and locks input; 0.5 s later the game saves and loads the Intro2 scene.
		if (HandleAxisDown("Cancel")) {
			quitting = true;
			GameState.lockinput = true;
			GameState.level.fader.cmd("linear,0.4;alpha,1");
		}

		if (quitting) {
			quittime += Time.deltaTime;
			if (quittime > 0.5) {
				SaveLoad.Save ();
				SceneManager.LoadScene ("Intro2");
			}
		}
		// Left counts only when right is not also held. The time step is capped at 0.05 s, so a
		// long frame adds at most 50×0.05 = 2.5 speed on the ground.
		if(HandleAxis("Horizontal", -1) && !HandleAxis("Horizontal",1))
		{
			if(xspd > -maxxspd)
			{

				xspd -= xaccel*Mathf.Min(Time.deltaTime, 0.05f);

			}
			else
			{
				// Past the cap, speed snaps to it. In the air the cap is 0.5, so holding left
				// during a leftward jump at -3.7 cuts the speed to -0.5 at once.
				xspd = -maxxspd;
			}
			// Facing only changes on the ground; in the air the player keeps the direction they
			// faced at takeoff.
			if (onGround == true)
			{
				xscale = -1;
			}
		}
		if(!HandleAxis("Horizontal", -1) && HandleAxis("Horizontal",1))
		{
			if(xspd < maxxspd)
			{
				xspd += xaccel*Mathf.Min(Time.deltaTime, 0.05f);
			}
			else
			{
				xspd = maxxspd;
			}
			// A rightward press while still moving left adds a further half step. At xspd -1 on
			// the ground with dt 0.016, that is +0.8 then +0.4.
			if(xspd < -xaccel/2*Time.deltaTime)
			{
				xspd+= xaccel/2*Time.deltaTime;
			}
			if (onGround == true)
			{
				xscale = 1;
			}
		}

		// With both or neither direction held, speed decays toward zero by xaccel·dt and snaps to
		// 0 once within one step. On the ground with dt 0.02 the step is 1.0, so 3.7 falls to 2.7.
		if(HandleAxis("Horizontal",-1) == HandleAxis("Horizontal",1))
		{
			if(xspd < -xaccel*Time.deltaTime)
				xspd += xaccel*Time.deltaTime;
			else if(xspd > xaccel*Time.deltaTime)
				xspd -= xaccel*Time.deltaTime;
			else
				xspd = 0;
		}

		// Handles a wall already being climbed, but not while the climb-over animation runs;
		// horizontal speed is held at zero the whole time.
		if (onWall == true && currentanim != "climbWTop")
		{
			xspd = 0;
			// The wall is to the right: pushing left releases the player once getOff reaches
			// getOffDelay. Holding up near the top sets getOff to the delay instead.
			if (myWall.x > x)
			{
				if (!HandleAxis("Horizontal", -1))
					getOffDelay = 0.3f;
				
				if(HandleAxis("Horizontal", -1))
				{
					getOff+= Time.deltaTime;
				}
				else if (HandleAxis("Vertical",1) && y+playerHeight+0.75f > myWall.y+myWall.h)
				{
					getOff = getOffDelay;
				}else{
					getOff = 0;
				}
			
				xscale = -1;
				// When up is held and the head is within 0.8 of the wall top, the climb-over
				// starts. y is snapped so the head sits exactly 0.8 below the top.
				if (HandleAxis("Vertical",1) && y+playerHeight+0.8f >= myWall.y+myWall.h)
				{
					lockinput = 0.8f;
					SetCharacterAnim("climbWTop");
					busy = true;
					animate(true);

					climbDir = 1;
					animDir(1);
					y = myWall.y+myWall.h-(playerHeight+0.8f);
				}else if (HandleAxis("Horizontal", -1) && getOff >= getOffDelay)
					onWall = false;
			}else if (myWall.x < x || y+playerHeight+0.5f > myWall.y+myWall.h)
			{
				if (!HandleAxis("Horizontal", 1))
					getOffDelay = 0.3f;
				
				if(HandleAxis("Horizontal", 1))
				{
					getOff+= Time.deltaTime;
				}
				else if (HandleAxis("Vertical",1) && y+playerHeight+0.5f > myWall.y+myWall.h)
				{
					getOff = getOffDelay;
				}else{
					getOff = 0;
				}

				xscale = 1;
				if (HandleAxis("Vertical",1) && y+playerHeight+0.5f > myWall.y+myWall.h)
				{
					lockinput = 0.8f;
					SetCharacterAnim("climbWTop");
					busy = true;
					animate(true);

					climbDir = 1;
					animDir(1);
				}else if (HandleAxis("Horizontal", 1) && getOff >= getOffDelay)
					onWall = false;
			}
		}

		// Climbing up a ladder top has finished: the player steps forward 0.65 in the facing
		// direction, rises a full body height onto the top, and leaves the ladder.
		if (lockinput <=0 && currentanim == "climbLTop" && climbDir == 1)
		{
			x += 0.65f*xscale;
			y += playerHeight;
			onLadder = false;
			SetCharacterAnim("idle");
			busy = false;
		}

		// A descent onto a ladder top has finished. The animation block at the end of this frame
		// then switches to climbL, because onLadder is still true, so this nudge runs once.
		if (lockinput <=0 && currentanim == "climbLTop" && climbDir == -1)
		{
			y -= 0.35f;
			busy = false;
		}

		// Climbing over a wall top has finished: the player steps forward 0.65, rises
		// playerHeight+0.4, and drops off the wall.
		if (lockinput <=0 && currentanim == "climbWTop" && climbDir == 1)
		{
			x += 0.65f*xscale;
			y += playerHeight+0.4f;
			onWall = false;
			SetCharacterAnim("idle");
			busy = false;
		}
		if (lockinput <=0 && currentanim == "climbWTop" && climbDir == -1)
		{
			// A descent onto a wall has finished. On a wall shorter than 2.24 (0.8 of the height)
			// while airborne, the player hangs from the ledge; otherwise a landing pose plays
			// under a 0.4 s lock.
			if (myWall.h < playerHeight*0.8f && !onGround)
			{
				onWall = false;
				ledgeHang = true;
				SetCharacterAnim("sideHang");
			}else{
				onWall = false;
				busy = true;
				lockinput = 0.4f;
				SetCharacterAnim("land");
				animate(true);
			}
		}

		// The 0.3 s lock set when a ledge was grabbed has run out, so the grab turns into a hang.
		if (lockinput <=0 && currentanim == "sideGrab")
		{
			ledgeHang = true;
			SetCharacterAnim("sideHang");
		}
		if (ledgeHang == true)
		{
			yspd = 0;
			xspd = 0;
			// A hang pins the body to the ledge every frame. For a wall at x=10, w=1 while facing
			// right, x becomes 10.5-1.4 = 9.1, with the head 1.3 below the wall top.
			x = myWall.x+myWall.w/2-1.4f*xscale;
			y = myWall.y+myWall.h-(playerHeight+1.3f);

			if (onGround == true)
			{
				ledgeHang = false;
				busy = false;
			}else if ((HandleAxis("Vertical", -1) || ((HandleAxisDown("Horizontal", -1) && xscale > 0)) || (HandleAxisDown("Horizontal", 1) && xscale < 0))){
				ledgeHang = false;
				busy = false;
			}else if (HandleAxisDown("Vertical", 1) || (HandleAxisDown("Horizontal", -1) && xscale < 0) || (HandleAxisDown("Horizontal", 1) && xscale > 0))
			{
				lockinput = 0.8f;
				ledgeHang = false;
				onWall = true;
				SetCharacterAnim("climbWTop");
				x += 0.35f*xscale;
				y += 0.5f;
				busy = true;
				animate(true);

				climbDir = 1;
				animDir(1);
			}
		}

		if (lockinput <= 0 && currentanim == "land")
		{
			busy = false;
		}

		// Save and load keys go through the gated HandleKeyDown, so they do nothing during a
		// dialog or minigame.
		if (HandleKeyDown(KeyCode.P)){
			SaveLoad.Save ();
		}
		if (HandleKeyDown(KeyCode.L)){
			SaveLoad.Load ();
		}
		// Sprint scales only this frame's movement, not xspd, so the speed caps stay the same. A
		// ground walk of 3.7 becomes 9.25 units per second (×4 with FastRun).
		float sprintFactor = 1;
		if (HandleAxis("Sprint"))
		{
			if (GameState.cheats["FastRun"] > 0)
			{
				sprintFactor = 4;
			}
			else
			{
				sprintFactor = 2.5f;
			}
		}

		x += xspd*sprintFactor*Mathf.Min(Time.deltaTime, 0.05f);
		hitWall = false;
		// Walls taller than 1.25 push the player out sideways. Three probes per side, at 15%, 45%
		// and 75% of the height, snap x to the touched wall face and zero xspd; lower walls are
		// skipped here.
		for (int i = 0; i < gc.walls.Count; i++)
		{
			if (gc.walls[i].h > 1.25f && (gc.walls[i].hitTest(x-playerWidth*0.5f, y+playerHeight*0.15f, true) || gc.walls[i].hitTest(x-playerWidth*0.5f, y+playerHeight*0.45f, true) || gc.walls[i].hitTest(x-playerWidth*0.5f, y+playerHeight*0.75f, true)))
			{
				x = gc.walls[i].x+gc.walls[i].w+playerWidth*0.5f;
				xspd = 0;
			}
			if (gc.walls[i].h > 1.25f && (gc.walls[i].hitTest(x+playerWidth*0.5f, y+playerHeight*0.15f, true) || gc.walls[i].hitTest(x+playerWidth*0.5f, y+playerHeight*0.45f, true) || gc.walls[i].hitTest(x+playerWidth*0.5f, y+playerHeight*0.75f, true)))
			{
				x = gc.walls[i].x-playerWidth*0.5f;
				xspd = 0;
			}
		}
		// Gravity and the jump grace timer only run while free. Ladders, walls and hangs zero
		// vertical speed and clear jumped.
		if(onLadder == false && onWall == false && ledgeHang == false)
		{
			canjump -= Time.deltaTime;
			if(yspd > -maxyspd)
			{

				yspd -= yaccel*Mathf.Min(Time.deltaTime, 0.05f);
			}
		}
		else
		{
			yspd = 0;
			jumped = false;
		}		
		// Ceilings are checked only while rising: three head-level probes, and a hit stops the
		// rise with the head snapped under the ceiling.
		if (yspd > 0)
			for (int i = 0; i < gc.ceiling.Count; i++)
			{
				if (gc.ceiling[i].hitTest(x-playerWidth*0.3f, y+playerHeight, true) || gc.ceiling[i].hitTest(x, y+playerHeight, true) || gc.ceiling[i].hitTest(x+playerWidth*0.3f, y+playerHeight, true))
				{
					yspd = 0;
					y = gc.ceiling[i].y - playerHeight;
				}
			}
		// onGround is rebuilt from scratch each frame. Ground is ignored while rising (yspd > 0),
		// so the player passes up through it.
		onGround = false;
		if (onLadder == false){
			for (int i = 0; i < gc.ground.Count; i++)
			{
				if(gc.ground[i].hitTest(x-playerWidth*0.3f, y-0.01f, true) || gc.ground[i].hitTest(x, y-0.01f, true) || gc.ground[i].hitTest(x+playerWidth*0.3f, y-0.01f, true))
				{
					if(yspd <= 0)
					{
						canjump = 0.1f;
						jumped = false;
						myGround = gc.ground[i];
						// Reaching ground falling faster than 3 plays the landing pose. onGround
						// is still false only for the first ground hit, so an overlapping second
						// hit does not repeat it.
						if (yspd < -3 && onGround == false)
						{
							busy = true;
							lockinput = 0.4f;
							SetCharacterAnim("land");
							animate(true);
						}
						yspd = 0;
						y = gc.ground[i].y + gc.ground[i].h;
						if (HandleAxis("Vertical",-1))
							onWall = false;
						onGround = true;
					}
				}
			}
			// The flags start true, and any ground found 0.5 below a foot corner clears them. The
			// ±0.5 pair marks the walkable edge and the wider ±0.6 pair marks where a climb-down
			// can start.
			atEdgeL = true;
			atEdgeR = true;
			atEdgeLClimbable = true;
			atEdgeRClimbable = true;
			if (onGround == true)
			{
				for (int i = 0; i < gc.ground.Count; i++)
				{
					if (gc.ground[i].hitTest(x+playerWidth*0.5f, y-0.5f, true))
						atEdgeR = false;
					if (gc.ground[i].hitTest(x-playerWidth*0.5f, y-0.5f, true))
						atEdgeL = false;
					if (gc.ground[i].hitTest(x+playerWidth*0.6f, y-0.5f, true))
						atEdgeRClimbable = false;
					if (gc.ground[i].hitTest(x-playerWidth*0.6f, y-0.5f, true))
						atEdgeLClimbable = false;
				}

			

				// The player cannot walk off a ledge. With no ground under a corner, x is clamped
				// to that end of myGround: for ground x=0, w=10 the right stop is 9.5.
				if (atEdgeR == true)
				{
					x = myGround.x+myGround.w-playerWidth*0.5f;
					xspd = 0;
				}
				if (atEdgeL == true)
				{
					x = myGround.x+playerWidth*0.5f;
					xspd = 0;
				}
			}
		}

		// Vertical movement waits until the character has been alive for 0.3 s.
		if ((!onGround && !onLadder && !onWall && aliveTime > 0.3f))
		y += yspd*Mathf.Min(Time.deltaTime, 0.05f);

		if (!onGround && !onLadder && !onWall && ledgeHang == false) //hop on to ledge
		{
			// Airborne ledge grab: a probe 0.75 width ahead and 0.2 above the head must touch a
			// wall lower than 2. It fails if ground is found just behind and above the head.
			for (int i = 0; i < gc.walls.Count; i++)
			{
				if (gc.walls[i].hitTest(x + playerWidth*xscale*0.75f, y+playerHeight+0.2f, true)) //standing
				{
					if(gc.walls[i].h < 2) //grabbing
					{
						bool onGroundNow = false;
						for (int ii = 0; ii < gc.ground.Count; ii++) //grabbing ground
						{
							if (gc.ground[ii].hitTest(x + playerWidth*xscale*-0.3f, y+playerHeight+0.2f, true) || gc.ground[ii].hitTest(x + playerWidth*xscale*-0.2f, y+playerHeight+0.6f, true))
							{
								onGroundNow = true;
							}
						}
						if (onGroundNow == false) //not grabbing ground
						{
							ledgeHang = true;
							myWall = gc.walls[i];
							busy = true;
							SetCharacterAnim("sideGrab");
							lockinput = 0.3f;
						}
					}
				}
			}


		}
		if (onLadder == false && onWall == false)
		{
			// Ladder mount: probes 0.3 width to either side, at the feet with a fresh Down press
			// or at 0.8 of the height with Up held. A Down press only counts while standing on
			// ground.
			for (int i = 0; i < gc.ladders.Count; i++)
			{
				if ((gc.ladders[i].hitTest(x+playerWidth*0.3f, y-playerHeight*0.2f, true) && HandleAxisDown("Vertical", -1)) || (HandleAxis("Vertical", 1) && gc.ladders[i].hitTest(x+playerWidth*0.3f, y+playerHeight*0.8f, true))
					|| (gc.ladders[i].hitTest(x-playerWidth*0.3f, y-playerHeight*0.2f, true) && HandleAxisDown("Vertical", -1)) || (HandleAxis("Vertical", 1) && gc.ladders[i].hitTest(x-playerWidth*0.3f, y+playerHeight*0.8f, true)))
				{
					if((HandleAxisDown("Vertical", -1) && onGround) || HandleAxis("Vertical", 1))
					{
						myLadder = gc.ladders[i];
						// A non-zero misc on the ladder fixes the facing while on it.
						if (myLadder.misc != 0)
							xscale = myLadder.misc;
						xspd = 0;
						// Standing on the ladder's top (its top below y+0.2) starts a climb-down
						// instead: the body drops 1.1 heights and the climb-over animation plays
						// in reverse.
						if (myLadder.y+myLadder.h<y+0.2){
							lockinput = 0.6f;
							SetCharacterAnim("climbLTop");
							busy = true;
							y -= playerHeight*1.1f;
							SetState(-1);
							animDir(-1);
							animate(true);
							climbDir = -1;
						}
						jumped = false;
						onLadder = true;
						yspd = 0;
						canLetGo = true;
					}
				}
			}
		}
		if (onWall == false){
			for (int i = 0; i < gc.walls.Count; i++)
			{
				if (HandleAxis("Horizontal",-1))
				{
					if(HandleAxis("Vertical",1) || HandleAxis("Vertical", -1)){//check if there's a wall to climb on and stop moving horiz
						// Only walls marked misc 1 and taller than 2.24 can be climbed. The player
						// must hold toward the wall and up or down, with a probe 0.55 width out
						// and 0.3 above the head touching it.
						if(gc.walls[i].misc == 1 && gc.walls[i].h > playerHeight*0.8f)
						{ //sticky wall
							if(gc.walls[i].hitTest(x-playerWidth*0.55f, y+playerHeight+0.3f, true))
							{
								x = gc.walls[i].x+gc.walls[i].w+playerWidth*0.5f;
								xspd = 0;
								yspd = 0;
								myWall = gc.walls[i];
								onWall = true;
								jumped = false;
								xscale = -1;
							}
						}
					}
				}
				if (HandleAxis("Horizontal",1))
				{
					if(HandleAxis("Vertical",1) || HandleAxis("Vertical", -1)){//check if there's a wall to climb on and stop moving horiz
						if(gc.walls[i].misc == 1 && gc.walls[i].h > playerHeight*0.8f)
						{ //sticky wall
							if(gc.walls[i].hitTest(x+playerWidth*0.55f, y+playerHeight+0.3f, true))
							{
								x = gc.walls[i].x-playerWidth*0.5f;
								xspd = 0;
								yspd = 0;
								myWall = gc.walls[i];
								onWall = true;
								jumped = false;
								xscale = 1;
							}
						}
					}
				}
				// A fresh Down press at a ledge over a climbable wall starts climbing down onto
				// it. If both edge flags are true, the right-edge assignment runs last and wins.
				if (onLadder == false && HandleAxisDown("Vertical", -1))
				{
					if (atEdgeLClimbable == true || atEdgeRClimbable == true)
					{
						if(gc.walls[i].misc == 1)
						{ //sticky wall
							if(gc.walls[i].hitTest(x, y-0.5f, true))
							{
								if (atEdgeLClimbable == true)
								{
									x = gc.walls[i].x-playerWidth*0.5f;
									xscale = 1;
								}
								if (atEdgeRClimbable == true)
								{
									x = gc.walls[i].x+gc.walls[i].w+playerWidth*0.5f;
									xscale = -1;
								}
								xspd = 0;
								yspd = 0;
								// 9999 keeps the player on the wall until the away direction is
								// released, which resets getOffDelay to 0.3.
								getOffDelay = 9999;
								SetCharacterAnim("climbWTop");
								busy = true;
								y -= playerHeight+0.6f;
								SetState(-1);
								animDir(-1);
								animate(true);
								jumped = false;
								climbDir = -1;
								lockinput = 0.8f;
								myWall = gc.walls[i];
								onWall = true;
							}
						}
					}
				}
			}
		}

		if (onLadder == true)
		{
			xspd = 0;
			// The player is pulled toward the ladder's centre line by a tenth of a second's worth
			// each frame: at dt 0.016, 16% of the gap closes per frame.
			x += (myLadder.x+myLadder.w/2-x)*Time.deltaTime*10;
			if (currentanim != "climbLTop"){

				// Ladders shorter than 2.2 drop the player straight away.
				if (myLadder.h < 2.2f)
					onLadder = false;

				// Up only climbs while head+0.2 is below the ladder top; past that the body eases
				// back down to the limit.
				if(y+(playerHeight+0.2f) < myLadder.y+myLadder.h)
				{
					if(HandleAxis("Vertical", 1))
					{
						y += climbspd*Time.deltaTime;
					}
				}
				else
				{
					y += (myLadder.y+myLadder.h-(playerHeight+0.2f)-y)*Time.deltaTime*10;
				}
				// At the ladder bottom the body eases up to myLadder.y, and holding Down there
				// steps off.
				if(y > myLadder.y)
				{
					if(HandleAxis("Vertical", -1))
					{
						y -= climbspd*Time.deltaTime;
					}
				}
				else
				{
					y += (myLadder.y-y)*Time.deltaTime*10;
					if(HandleAxis("Vertical", -1))
						onLadder = false;
				}

				if (!HandleAxis("Horizontal",-1) && !HandleAxis("Horizontal",1))
					canLetGo = true;
				
				// Holding up with the head within 0.3 of the top starts the climb-over, from a y
				// snapped to that limit.
				if (HandleAxis("Vertical", 1) && y > myLadder.y+myLadder.h-(playerHeight+0.3f))
				{
					lockinput = 0.6f;
					y = myLadder.y+myLadder.h-(playerHeight+0.3f);
					SetCharacterAnim("climbLTop");
					busy = true;
					animate(true);

					climbDir = 1;
					animDir(1);
				}
				for (int i = 0; i < gc.ground.Count; i++)
				{
					if (gc.ground[i].hitTest(x, y-0.25f, true))
					{
						// Stepping off sideways onto ground just below the feet needs a horizontal
						// direction held, plus either a fresh horizontal press or Up after 0.5 s
						// of climbing. For the Up route, canLetGo must have been set by releasing
						// horizontal.
						if (((climbTime > 0.5f && HandleAxis("Vertical",1) && canLetGo) || HandleAxisDown("Horizontal", -1) || HandleAxisDown("Horizontal", 1)) && (HandleAxis("Horizontal",-1) || HandleAxis("Horizontal", 1)))
						{
							onLadder = false;
							if (HandleAxisDown("Horizontal",-1))
								xscale = -1;
							if (HandleAxisDown("Horizontal",1))
								xscale = 1;
						}
					}
				}
			}
			climbTime+= Time.deltaTime;
		}else
			climbTime = 0;

		if (onWall == true)
		{
			// On a wall the player faces it, and y is kept between the wall bottom and 0.55
			// heights below its top.
			if (myWall.x > x)
				xscale = 1;
			else
				xscale = -1;
			if (currentanim != "climbWTop"){
				if(y+playerHeight*0.55f < myWall.y+myWall.h)
				{
					if(HandleAxis("Vertical", 1))
					{
						y += climbspd*Time.deltaTime;
					}
				}
				else
				{
					y += (myWall.y+myWall.h-playerHeight*0.55f-y)*Time.deltaTime*10;
				}
				if(y > myWall.y)
				{
					if(HandleAxis("Vertical", -1))
					{
						y -= climbspd*Time.deltaTime;
					}
				}
				else
				{
					y += (myWall.y-y)*Time.deltaTime*10;
				}
				
			}
		}

		if (onLadder || onWall)
		{
			if (currentanim != "climbLTop" && currentanim != "climbWTop")
			{
				// Climb animations play only while exactly one vertical direction is held, forward
				// for up and reversed for down; otherwise they pause.
				if((HandleAxis("Vertical", 1) && !HandleAxis("Vertical", -1))||
					(!HandleAxis("Vertical", 1) && HandleAxis("Vertical", -1))
					){
					animate(true);
					if (HandleAxis("Vertical", 1))
						animDir(1);
					else
						animDir(-1);
				}else
					animate(false);
			}
		}

		// A jump press on ground within the grace window crouches under a 0.4 s lock. The launch
		// happens when the lock ends.
		if(!busy && canjump > 0 && !onLadder && !onWall && onGround&&HandleAxisDown("Jump"))
		{
			lockinput = 0.4f;
			SetCharacterAnim("kneebend");
			busy = true;
		}
		if (currentanim == "kneebend" && lockinput <= 0)
		{
			// Launch at 16 against gravity 40 peaks about 16²/(2·40) = 3.2 units up after roughly
			// 0.4 s.
			yspd = jumpheight;
			onGround = false;
			canjump = 0;
			y += yspd*Time.deltaTime;
			jumped = true;
			busy = false;
		}
		//////////////anims and stuff i guess
		if (lockinput <= 0)
		{
			if (onLadder == true)
			{
				SetCharacterAnim("climbL");
				if (myLadder.misc != 0)
					xscale = myLadder.misc;
			}else if (onWall == true)
			{
				SetCharacterAnim("climbW");
			}else if (!busy)
			if (onGround == false)
			{
				if (jumped == false)
				{
					SetCharacterAnim("fall");
				}
				else
					SetCharacterAnim("jumpvertical");
			}else
			{
				if (Mathf.Abs(xspd) > 0)
				{
					if(sprintFactor > 1.5f)
					{
						if (GameState.cheats["FastRun"] > 0)
						{
							SetCharacterAnim("run2");
						}
						else
						{
							SetCharacterAnim("run");
						}
					}
					else
						SetCharacterAnim("walk");
					animate(true);
					animDir(1);
				}else
				{
					SetCharacterAnim("idle");
					animate(true);
					animDir(1);
				}
			}
		}
		// The sign of xscale mirrors the character for facing.
		Set("zoomx", xscale);

		Set("x", x);
		Set("y", y);
		// Rebuilt each frame with the same feet-based layout as in Awake.
		hitbox.min = new Vector3(x-playerWidth/2, y, 0);
		hitbox.max = new Vector3(x+playerWidth/2, y+playerHeight, 0);
	}
}
