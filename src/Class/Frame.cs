/// <summary>
/// One animation frame: a frame index and how long it lasts.
/// </summary>
public class Frame
{
	public int						iFrameIndex;
	public float					fDuration;
	
	public Frame(int iFrameIndex, float fDuration){
		this.iFrameIndex = iFrameIndex;
		this.fDuration = fDuration;
	}
}
