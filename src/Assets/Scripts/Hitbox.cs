/*
 * Axis-aligned rectangle spanning x..x+w and y..y+h, carrying a spare misc value, with
 * point-in-box and box-overlap tests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public struct Hitbox {
	public float x;
	public float y;
	public float w;
	public float h;
	public float misc;
	
	public Hitbox(float nx, float ny, float nw, float nh, float misc = 0) {
		x = nx;
		y = ny;
		w = nw;
		h = nh;
		this.misc = misc;
	}
	
	public bool hitTest(float nx, float ny, bool test) {
		if (nx < x) { return false; }
		if (ny < y) { return false; }
		if (nx > x+w) { return false; }
		if (ny > y+h) { return false; }		
		return true;
	}	
	
	public bool hitTest(Hitbox b) {
		float aleft = this.x;
		float atop = this.y;
		float aright = aleft + this.w;
		float abottom = atop + this.h;

		float bleft = b.x;
		float btop = b.y;
		float bright = bleft + b.w;
		float bbottom = btop + b.h;

	    // Boxes count as overlapping only with at least one unit of penetration on each axis: a at
	    // x=0,w=2 and b at x=1.5 give 2-1 < 1.5, so no hit.
	    return !(
	        aright-1 < bleft || 
	        bright-1 < aleft || 
	        abottom-1 < btop || 
	        bbottom-1 < atop
	    );
	}
}
