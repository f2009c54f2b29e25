/*
 * Gives a scene object named float values (position, zoom, alpha, render queue and any added ones)
 * and a small command language for changing them. cmd reads semicolon-separated key,value pairs. A
 * plain key takes effect at once, while a tween type opens a segment whose later keys become its
 * targets, and each segment is queued. Update eases the head segment every frame, carries leftover
 * time into the next one, and runs a named command when a queuecommand entry reaches the head, so
 * commands can chain themselves. Apply is where the values reach the transform and renderer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Actor : GameBase
{
	/// <summary>
	/// These defaults are the keys that Apply reads. Keys added by Set or AddTweenable can be
	/// tweened, but Apply never reads them.
	/// </summary>
	public Dictionary<string, float> tweenState = new Dictionary<string, float>{{"x", 0}, {"y", 0}, {"zoomx", 1}, {"zoomy", 1}, {"alpha", 1}, {"renderqueue", 3000}};
	
	public bool						isCharacterAccessory;
	
	private float					bornTime;
	
	private Dictionary<string, string> commands = new Dictionary<string, string>();
	private List<string>			queue = new List<string>();
	
	private string					tweenType;
	private float					tweenLength;
	private float					tweenTime;
	private Dictionary<string, float> tweenStart;
	private Dictionary<string, float> tweenEnd;
	
	private Vector3					vibrate;
	
	public float aliveTime {
		get { return Time.time - bornTime; }
	}
	
	protected void Awake(){
		bornTime = Time.time;
	}
	
	public void AddTweenable(string name, float value){
		tweenState[name] = value;
	}
	
	public void Set(string key, float value){
		tweenState[key] = value;
		Apply();
	}
	
	public void Set(string s){
		foreach(string[] kv in Split(s)){
			Set(kv[0], Number(kv[1]));
		}
	}
	
	public void SetXY(float x, float y){
		Set("x", x);
		Set("y", y);
	}
	
	public void SetZoom(float z){
		Set("zoomx", z);
		Set("zoomy", z);
	}
	
	public void SetLayer(int layer){
		gameObject.layer = layer;
	}
	
	public void AddCommand(string name, string s){
		commands[name] = s;
	}
	
	public void QueueCommand(string name){
		queue.Add("queuecommand," + name);
	}
	
	public void StopTweening(){
		queue.Clear();
		tweenEnd = null;
	}
	
	/// <summary>
	/// Numbers are written with the invariant culture so that Number parses them back under any
	/// culture. For example, (0.5, 0.5, 0.5, "linear", "y", "rel") gives
	/// "sleep,0.5;linear,0.5;addy,0.5": a half-second wait, then a half-second linear rise of y by
	/// 0.5.
	/// </summary>
	public void ApplyTweenDelay(float time, float delay, float value, string tween, string key, string mode){
		cmd("sleep," + delay.ToString(CultureInfo.InvariantCulture) + ";" + tween + "," + time.ToString(CultureInfo.InvariantCulture) + ";" + (mode == "rel" ? "add" : "") + key + "," + value.ToString(CultureInfo.InvariantCulture));
	}
	
	/// <summary>
	/// Pairs are handled in order. Outside a segment a key acts now (addx adds to the current x);
	/// inside a segment it becomes a target. An open segment is queued when the next tween type or
	/// the end of the string is reached. So "x,1;linear,1;x,3;sleep,1;alpha,0" sets x to 1 at once
	/// and queues two segments.
	/// </summary>
	public void cmd(string s){
		string segment = null;
		foreach(string[] kv in Split(s)){
			string k = kv[0];
			if(GameState.tweenTypes.Contains(k) || k == "queuecommand"){
				if(segment != null)
					queue.Add(segment);
				segment = k + "," + kv[1];
				// A queuecommand entry carries no targets, so it is queued at once and the segment
				// closes. Keys after it act immediately again.
				if(k == "queuecommand"){
					queue.Add(segment);
					segment = null;
				}
			} else if(k == "stoptweening"){
				StopTweening();
			} else if(k == "vibrate"){
				vibrate = new Vector3(Number(kv[1]), Number(kv[2]), Number(kv[3]));
				Apply();
			} else if(segment != null){
				segment += ";" + k + "," + kv[1];
			} else if(k.StartsWith("add")){
				Set(k.Substring(3), tweenState[k.Substring(3)] + Number(kv[1]));
			} else {
				Set(k, Number(kv[1]));
			}
		}
		if(segment != null)
			queue.Add(segment);
	}
	
	protected void Update(){
		float dt = Time.deltaTime;
		while(queue.Count > 0){
			string[][] item = Split(queue[0]);
			if(item[0][0] == "queuecommand"){
				queue.RemoveAt(0);
				cmd(commands[item[0][1]]);
				continue;
			}
			// A segment's start values are read when it reaches the head of the queue, not when
			// cmd queued it.
			if(tweenEnd == null)
				BeginTween(item);
			tweenTime += dt;
			// Forcing t to 1 at the end lands exactly on the targets whatever the ease. This is
			// also how a sleep segment ends: its keys jump to their targets.
			float t = tweenTime >= tweenLength ? 1 : Ease(tweenType, tweenTime / tweenLength);
			foreach(KeyValuePair<string, float> end in tweenEnd){
				tweenState[end.Key] = tweenStart[end.Key] + (end.Value - tweenStart[end.Key]) * t;
			}
			Apply();
			if(tweenTime < tweenLength)
				break;
			// Time past this segment's end is spent on the next segment in the same frame. A 1 s
			// segment reached at 1.01 s leaves 0.01 s for the next one.
			dt = tweenTime - tweenLength;
			queue.RemoveAt(0);
			tweenEnd = null;
		}
		if(vibrate.x != 0 || vibrate.y != 0 || vibrate.z != 0)
			Apply();
	}
	
	////////////////////////////////////////////////////////////////////////////
	
	private void BeginTween(string[][] item){
		tweenType = item[0][0];
		tweenLength = Number(item[0][1]);
		tweenTime = 0;
		tweenStart = new Dictionary<string, float>();
		tweenEnd = new Dictionary<string, float>();
		for(int i = 1; i < item.Length; i++){
			string k = item[i][0];
			float v = Number(item[i][1]);
			if(k.StartsWith("add")){
				k = k.Substring(3);
				// An add key is relative to an earlier target for the same key in this segment, or
				// else to the current value.
				v += tweenEnd.ContainsKey(k) ? tweenEnd[k] : tweenState[k];
			}
			tweenStart[k] = tweenState[k];
			tweenEnd[k] = v;
		}
	}
	
	/// <summary>
	/// Maps progress from 0 to 1 onto eased progress; an unknown type stays linear. For example,
	/// quadout at 0.25 gives 1 - 0.75*0.75 = 0.4375, so an x tweening from 3 to 5 sits at 3.875.
	/// </summary>
	private static float Ease(string type, float t){
		switch(type){
			case "sleep": return 0;
			case "accelerate":
			case "quadin": return t * t;
			case "decelerate":
			case "quadout": return 1 - (1 - t) * (1 - t);
			case "circin": return 1 - Mathf.Sqrt(1 - t * t);
			case "circout": return Mathf.Sqrt(1 - (1 - t) * (1 - t));
			case "quadboth":
			case "quadinout": return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case "spring": return 1 - Mathf.Cos(t * PI * 4) * (1 - t) * (1 - t);
			case "bouncebegin": return 1 - Mathf.Sin((1 - t) * PI * 0.75f) / Mathf.Sin(PI * 0.75f);
			case "bounceend": return Mathf.Sin(t * PI * 0.75f) / Mathf.Sin(PI * 0.75f);
		}
		return t;
	}
	
	private void Apply(){
		// z comes only from the vibrate offset, so every Apply overwrites any other z on this
		// object.
		transform.localPosition = new Vector3(tweenState["x"] + Random.Range(-vibrate.x, vibrate.x), tweenState["y"] + Random.Range(-vibrate.y, vibrate.y), Random.Range(-vibrate.z, vibrate.z));
		transform.localScale = new Vector3(tweenState["zoomx"], tweenState["zoomy"], 1);
		Renderer r = GetComponent<Renderer>();
		if(r){
			Color c = r.material.color;
			c.a = tweenState["alpha"];
			r.material.color = c;
			r.material.renderQueue = (int)tweenState["renderqueue"];
		}
	}
	
	private static string[][] Split(string s){
		List<string[]> pairs = new List<string[]>();
		foreach(string part in s.Split(';')){
			if(part.Trim() != string.Empty)
				pairs.Add(part.Trim().Split(','));
		}
		return pairs.ToArray();
	}
	
	private static float Number(string s){
		return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}
