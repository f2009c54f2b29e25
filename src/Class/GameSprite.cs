/*
 * Renders one cell of a grid-shaped sprite sheet on a four-vertex quad and plays frame animations
 * over it. Init loads the sheet, builds a looping default animation through every cell and
 * registers tweenable alignment and crop values. Each Update then advances the current animation
 * by scaled time and calls UpdateMesh, which rebuilds vertex positions, UVs and the hitbox from
 * width, height, the tween values and the current cell. HitTest compares those hitboxes, so a
 * collision only counts after the first Update has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GameSprite : Actor
{
	/// <summary>
	/// Sheet texture; when null, UpdateMesh writes no UVs and Init falls back to a 1 by 1 unit
	/// size.
	/// </summary>
	public Texture2D				tex;
	
	/// <summary>
	/// Per-sprite mesh taken from MeshFilter.mesh in Init; it must already hold at least four
	/// vertices and four UVs, since UpdateMesh writes indices 0 to 3.
	/// </summary>
	private Mesh					m_mesh;
	private int						hframes;
	private int						vframes;
	private int						totalframes;

	private float 					halign;
	private float 					valign;
	
	private float					cropleft;
	private float					cropright;
	private float					croptop;
	private float					cropbottom;
	
	public float	 				width;
	public float	 				height;
	
	private float					left;
	private float					right;
	private float					top;
	private float					bottom;
	
	/// <summary>
	/// currentanimframe indexes the current Anim's frameList, while currentdrawframe is the sheet
	/// cell named by that entry; they differ whenever an animation reorders cells.
	/// </summary>
	private int						currentanimframe;
	private int						currentdrawframe;
		
	private float					hframe;
	private float					vframe;
	
	/// <summary>
	/// Time spent on the current list entry, in seconds scaled by animSpeed; Update subtracts the
	/// entry's duration on each advance so leftover time carries over.
	/// </summary>
	private float					currenttime;
	
	public Bounds					hitbox = new Bounds();
	
	public Dictionary<string, Anim> anims = new Dictionary<string, Anim>();
	public Anim						currentanim;

	/// <summary>
	/// Set once a forward animation spends its last entry's time, for looping animations too; only
	/// Init, SetAnim and SetState clear it.
	/// </summary>
	public bool						animFinished;
	public bool						animate = true;

	/// <summary>
	/// 1 plays forward; any other value plays backward, and backward play never sets animFinished.
	/// </summary>
	public int						animDir = 1;
	public float					animSpeed = 1;
	
	/// <summary>
	/// False until the first Update, so HitTest ignores a hitbox UpdateMesh has not yet placed from
	/// a running frame.
	/// </summary>
	private bool					hitboxAwake;
	
	public GameSprite (){}

	/// <summary>
	/// Zero alignment makes the quad span 0 to width and 0 to height in local space (see
	/// UpdateMesh), so x and y mark its lower-left corner; the tweenables must already exist, which
	/// Init provides.
	/// </summary>
	public void MakeBG(float x, float y, float w, float h){
		Set("halign,0;valign,0;");
		SetXY(x,y);
		width = w;
		height = h;
	}
	
	/// <summary>
	/// Must run before other members, since Update, UpdateMesh and SetBounds rely on m_mesh, the
	/// tween entries and currentanim set here.
	/// </summary>
	public void Init(string t = "", int h = 1, int v = 1){
		if(t != String.Empty)
			tex = Resources.Load("Sprites/" + t) as Texture2D;
		else 
			tex = null;
		
		hframes = h;
		vframes = v;
		totalframes = hframes * vframes;

		GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/Default"));
		if(tex)
			GetComponent<Renderer>().material.mainTexture = tex;
		
		List<Frame> frames = new List<Frame>();
		// One 0.1-second entry per cell in reading order: a 4 by 2 sheet gives eight entries,
		// cells 0 to 7.
		for(int i = 0; i < totalframes; i++){
			frames.Add(new Frame(i,0.1f));
		}
		anims["default"] = new Anim(frames, true);
		
		currenttime = 0;
		currentanimframe = 0;
		currentanim = anims["default"];
		currentdrawframe = currentanim.frameList[currentanimframe].iFrameIndex;
		animFinished = false;
		animSpeed = 1;
		
		AddTweenable("halign",0.5f);
		AddTweenable("valign",0.5f);
		AddTweenable("cropleft",0f);
		AddTweenable("cropright",0f);
		AddTweenable("croptop",0f);
		AddTweenable("cropbottom",0f);

		if(tex){
			// Sheets are sized at 64 pixels per world unit: a 256 by 128 sheet with 4 by 2 cells
			// gives a 1 by 1 unit quad.
			width = tex.width / 64f / hframes;
			height = tex.height / 64f / vframes;
		} else {
			width = 1f;
			height = 1f;
		}
		
		// Reading .mesh gives this filter its own mesh copy, so the sharedMesh call below and
		// later vertex edits act on this sprite alone.
		m_mesh = GetComponent<MeshFilter>().mesh;
		
		UpdateMesh();
		GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
	}
	
	public void SetTexture(Texture2D t){
		GetComponent<Renderer>().material.mainTexture = t;
	}
	
	public void SetWH(float w, float h){
		width = w;
		height = h;
	}
	
	public void SetXYWH(float x, float y, float w, float h){
		SetXY(x,y);
		SetWH(w,h);
	}
	
	public void SetBounds(Bounds b){
		m_mesh.bounds = b;
	}
	
	public Bounds GetBounds(){
		return m_mesh.bounds;
	}
	
	public void RecalculateBounds(){
		GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
	}
	
	private void Update(){
		if(animate)
			currenttime += Time.deltaTime * animSpeed;
		
		// At most one list entry is advanced per Update, even if the elapsed time covers several.
		if(currenttime >= currentanim.frameList[currentanimframe].fDuration){
			if(currentanimframe == currentanim.frameList.Count - 1 && animDir == 1)
				animFinished = true;
						
			if(animDir == 1){
				// A non-looping animation halts on its last entry; its time is then never reduced,
				// so this branch is re-entered every frame while animFinished stays true.
				if(currentanim.loop || (!currentanim.loop && currentanimframe < currentanim.frameList.Count - 1)){
					currenttime -= currentanim.frameList[currentanimframe].fDuration;
					currentanimframe++;
					if(currentanimframe > currentanim.frameList.Count - 1)
						currentanimframe = 0;
				
					currentdrawframe = currentanim.frameList[currentanimframe].iFrameIndex;
				} 

			} else {
				// Mirror of the forward case: wraps from entry 0 to the last when looping,
				// otherwise halts on entry 0.
				if(currentanim.loop || (!currentanim.loop && currentanimframe > 0)){
					currenttime -= currentanim.frameList[currentanimframe].fDuration;
					currentanimframe--;
					if(currentanimframe < 0)
						currentanimframe = currentanim.frameList.Count - 1;
				
					currentdrawframe = currentanim.frameList[currentanimframe].iFrameIndex;
				}
			}
		}
		
		UpdateMesh();
		
		base.Update();
		
		hitboxAwake = true;
	}
	
	/// <summary>
	/// Creates an empty animation; frames must be added with SetFrames before SetAnim, whose modulo
	/// by the frame count would otherwise divide by zero.
	/// </summary>
	public void AddAnim(string name, bool loop = true){
		List<Frame> frames = new List<Frame>();
		anims[name] = new Anim(frames, loop);
	}
	
	/// <summary>
	/// Throws if name is not in anims; frame wraps by modulo, so frame 5 on a 4-entry list starts
	/// at entry 1.
	/// </summary>
	public void SetAnim(string name, int frame=0){
		currenttime = 0;
		currentanim = anims[name];
		currentanimframe = frame % currentanim.frameList.Count;
		currentdrawframe = currentanim.frameList[currentanimframe].iFrameIndex;
		animFinished = false;
	}
	
	/// <summary>
	/// Jumps within the current animation without resetting currenttime; out-of-range indices wrap,
	/// e.g. -1 on 4 entries gives 3 and 9 gives 1.
	/// </summary>
	public void SetState(int frame){
		while(frame < 0)
			frame += currentanim.frameList.Count;
		while(frame > currentanim.frameList.Count - 1)
			frame = frame - currentanim.frameList.Count;
		
		currentanimframe = frame % currentanim.frameList.Count;
		currentdrawframe = currentanim.frameList[currentanimframe].iFrameIndex;
		animFinished = false;
	}
	
	public void SetFrames(string name, int[] f){
		anims[name].SetFrames(f);
	}

	public void SetDelays(string name, float[] d){
		anims[name].SetDelays(d);
	}
	
	public void AddAnim(string name, int[] f, float d, bool loop = true){
		List<Frame> frames = new List<Frame>();
		anims[name] = new Anim(frames, loop);
		anims[name].SetFrames(f);
		anims[name].SetAllDelays(d);		
	}	
	
	public void AddAnim(string name, int[] f, float[] d, bool loop = true){
		List<Frame> frames = new List<Frame>();
		anims[name] = new Anim(frames, loop);
		anims[name].SetFrames(f);
		anims[name].SetDelays(d);
	}
	
	/// <summary>
	/// Single-cell animations default to not looping; the overload without a delay gives the cell a
	/// 1-second duration.
	/// </summary>
	public void AddAnim(string name, int f, float d, bool loop = false){
		List<Frame> frames = new List<Frame>();
		frames.Add(new Frame(f, d));
		anims[name] = new Anim(frames, loop);
	}
	
	public void AddAnim(string name, int f, bool loop = false){
		List<Frame> frames = new List<Frame>();
		frames.Add(new Frame(f, 1));
		anims[name] = new Anim(frames, loop);
	}
	
	/// <summary>
	/// Writes one color to every vertex; the Sprites/Default shader multiplies vertex color with
	/// the texture.
	/// </summary>
	public void diffuse(Color c){
		Vector3[] vertices = m_mesh.vertices;
		Color[] colors = new Color[vertices.Length];
		for(int i=0; i < vertices.Length; i++)	
		{
			colors[i] = c;
		}
		m_mesh.colors = colors;
	}
	

	/// <summary>
	/// Both overloads return false during the first 0.1 of aliveTime and before the first Update,
	/// otherwise test the axis-aligned hitboxes for overlap.
	/// </summary>
	public bool HitTest(GameSprite g){
		if(aliveTime < 0.1f || !hitboxAwake)
			return false;
		
		return hitbox.Intersects(g.hitbox);
	}
	
	public bool HitTest(Player g){
		if(aliveTime < 0.1f || !hitboxAwake)
			return false;
		
		return hitbox.Intersects(g.hitbox);
	}
	
	
	
////////////////////////////////////////////////////////////////////////////


	private void UpdateMesh(){

		
		// Tween values are copied out of tweenState on every call, so tweens on alignment and crop
		// edges reshape the quad each frame.
		Vector3[] vertices = m_mesh.vertices;
		
		halign = tweenState["halign"];
		valign = tweenState["valign"];
		
		cropleft = tweenState["cropleft"];
		cropright = tweenState["cropright"];
		croptop = tweenState["croptop"];
		cropbottom = tweenState["cropbottom"];
		
		
		// Vertex 0 is lower-left, 1 upper-right, 2 lower-right, 3 upper-left. With width 2, halign
		// 0.5 and cropleft 0.25, x runs from -0.5 to 1.
		vertices[0] = new Vector3(-halign * width + cropleft * width, -valign * height + croptop * height, 0);
		vertices[1] = new Vector3(width - halign * width - cropright * width, height - valign * height - cropbottom * height, 0);
		vertices[2] = new Vector3(width - halign * width - cropright * width, -valign * height + croptop * height, 0);
		vertices[3] = new Vector3(-halign * width + cropleft * width, height - valign * height - cropbottom * height, 0);
		
		// Taken from the corners before the collapse below, so a fully cropped sprite still has a
		// hitbox, offset by transform.localPosition.
		hitbox.min = vertices[0] + transform.localPosition;
		hitbox.max = vertices[1] + transform.localPosition;
		
		// Crops that meet or overlap collapse all corners to the origin, hiding the quad instead
		// of letting it turn inside out.
		if(cropleft + cropright >= 1 || croptop + cropbottom >= 1){
			vertices[0] = vertices[1] = vertices[2] = vertices[3] = new Vector3(0, 0, 0);
		}
		
		m_mesh.vertices = vertices;
		
		if(tex){
			Vector2[] uv = m_mesh.uv;
			
			// Rows count from the bottom because UV origin is lower-left: with 4 by 2 cells, cell
			// 5 gives column 1 and row 1 - floor(10/8) = 0, the sheet's second row from the top.
			hframe = currentdrawframe % hframes;
			vframe = (vframes - 1) - Mathf.Floor((currentdrawframe * vframes) / (float)totalframes);
			
			// Crop fractions are taken in cell units, matching the geometry crop so the visible
			// part of the cell is not stretched.
			left = (hframe + cropleft) / hframes;
			right = (hframe + 1 - cropright) / hframes;
			
			top = (vframe + croptop) / vframes;
			bottom = (vframe + 1 - cropbottom) / vframes;
			
			uv[0] = new Vector2 (left, top);
			uv[1] = new Vector2 (right, bottom);
			uv[2] = new Vector2 (right, top);
			uv[3] = new Vector2 (left, bottom);
			
			m_mesh.uv = uv;
		}


		
	}
	
	
}
