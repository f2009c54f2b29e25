/*
 * Stores a level's collision boxes in four lists chosen by a type code, builds NPCs with shared
 * sprite settings, and on each frame respawns a player who has fallen out of the level. It also
 * eases the camera toward a point ahead of the player, kept within the
 * camLeft/camRight/camBottom/camTop bounds. Start registers the instance as GameState.level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Level : GameBase {
	public List<Hitbox> ground = new List<Hitbox>();
	public List<Hitbox> walls = new List<Hitbox>();
	public List<Hitbox> ceiling = new List<Hitbox>();
	public List<Hitbox> ladders = new List<Hitbox>();
	
	public bool showHitboxes = false;
	
	public float spawnx = 0;
	public float spawny = 0;
	
	public Player player;
	
	public float cx = 0;
	public float cy = 0;
	public float nx = 0;
	public float ny = 0;
	
	public GameSprite fader;
	
	public float camBottom = 0;
	public float camTop = 0;
	public float camLeft = 0;
	public float camRight = 0;
	public float horzExtent = 0;
	public float vertExtent = 0;
	
	public void Start() {
		GameState.lockinput = false;
		GameState.level = this;
	}
	
	/// <summary>
	/// t selects the list: 0 ground, 1 walls, 2 ceiling, 3 ladders; any other t stores nothing.
	/// misc is kept only for walls and ladders. With showHitboxes on, a half-transparent quad
	/// colored by type is also drawn.
	/// </summary>
	public void AddHitbox(float x, float y, float w, float h, int t, float misc = 0) {
		if (showHitboxes) {
			GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
			quad.transform.localPosition = new Vector3(x,y,0);
			quad.GetComponent<Renderer>().material = new Material( Shader.Find("Sprites/Default") );
			quad.GetComponent<Renderer>().material.renderQueue = 1001;
			Mesh m = quad.GetComponent<MeshFilter>().mesh;
			
			Vector3[] vertices = m.vertices;
			// Corners are reset so the quad starts at (x,y) and spans w by h, matching the Hitbox
			// extent.
			vertices[0] = new Vector3(0, 0, 0);
			vertices[1] = new Vector3(w, h, 0);
			vertices[2] = new Vector3(w, 0, 0);
			vertices[3] = new Vector3(0, h, 0);
			m.vertices = vertices;
			quad.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
		
			Color[] colorray = new Color[vertices.Length];
			for (int x2 = 0; x2 < vertices.Length; x2++) {
				if (t == 0) { colorray[x2] = Color.black; }
				else if (t == 1) { 
					if (misc == 0) { 
						colorray[x2] = Color.blue; 
					} else {
						colorray[x2] = new Color(0,0.6f,1,1); 
					}
				}
				else if (t == 2) { colorray[x2] = Color.red; }
				else if (t == 3) { colorray[x2] = new Color(0.6f,0,1,1); }
				Color end = colorray[x2];
				end.a = 0.5f;
				colorray[x2] = end;
			}
			m.colors = colorray;
		}
		
		if (t == 0) { ground.Add(new Hitbox(x,y,w,h,0)); }
		else if (t == 1) { walls.Add(new Hitbox(x,y,w,h,misc)); }
		else if (t == 2) { ceiling.Add(new Hitbox(x,y,w,h,0)); }
		else if (t == 3) { ladders.Add(new Hitbox(x,y,w,h,misc)); }
	}
	
	public NPC MakeNPC(float x, float y, string name, string dialog, string sprite) {
		NPC myNPC = DefNPC(name, dialog);
		myNPC.SetXY(x,y);
		GameSprite chara = DefSprite("npc/"+sprite,1,1);
		// These three names keep their sprite colors; every other NPC gets a bluish tint.
		if (name != "Bartender" && name != "SushiShoppe" && name != "NoodleShoppe") {
			chara.diffuse(new Color(0.5f,0.6f,0.8f,1));
		}
		chara.SetZoom((1/1.3f));
		chara.Set("renderqueue,3000;valign,0.08;");
		chara.Set("y",-chara.height/2+chara.height*0.18f);
		myNPC.DefaultSprite(chara);
		myNPC.chara = chara;
		
		return myNPC;
	}
	
	public void Update() {
		// Dropping more than 5 units below camBottom sends the player back to the spawn point.
		if (player.y < camBottom - 5) {
			player.x = spawnx;
			player.y = spawny;
		}
	
		// The target leads the player by 4 times xscale horizontally and sits 1.5 units above.
		nx = 4*player.xscale+player.x;
		ny = player.y + 1.5f;
		
		
		// Keeps the half-screen inside the bounds, e.g. camLeft 0 and ScreenWidth 16 stop the
		// centre at x=8.
		nx = Mathf.Clamp(nx,camLeft+ScreenWidth/2f,camRight-ScreenWidth/2f);
		ny = Mathf.Clamp(ny,camBottom+ScreenHeight/2f,camTop-ScreenHeight/2f);
		
		// Each frame closes 2*deltaTime of the remaining gap, about 3.3% at 60 fps, for smooth
		// easing.
		cx += (nx - cx)*2*Time.deltaTime;
		cy += (ny - cy)*2*Time.deltaTime;
		
		// Clamped again so a camera starting outside the bounds, such as the initial 0,0, is
		// pulled inside at once.
		cx = Mathf.Clamp(cx,camLeft+ScreenWidth/2f,camRight-ScreenWidth/2f);
		cy = Mathf.Clamp(cy,camBottom+ScreenHeight/2f,camTop-ScreenHeight/2f);
		
		Camera.main.transform.localPosition = new Vector3(cx,cy,-10);
		
		GameState.updatedAxes = false;
	}
}
