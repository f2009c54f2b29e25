/*
 * Stores frames and a loop flag; SetFrames rebuilds the list with 0.1 delays, which SetDelays or
 * SetAllDelays then override.
 */
using System.Collections.Generic;

public class Anim
{
	public List<Frame>				frameList;
	public bool						loop;
	
	public Anim(List<Frame> frames, bool loop){
		frameList = frames;
		this.loop = loop;
	}
	
	public void SetFrames(int[] f){
		frameList.Clear();
		foreach(int i in f){
			frameList.Add(new Frame(i, 0.1f));
		}
	}
	
	public void SetDelays(float[] d){
		// d needs one entry per frame; extra entries are ignored.
		for(int i = 0; i < frameList.Count; i++){
			frameList[i].fDuration = d[i];
		}
	}
	
	public void SetAllDelays(float d){
		foreach(Frame f in frameList){
			f.fDuration = d;
		}
	}
}
