/*
 * Shows damage as a screen-wide blood overlay and keeps a UISprite's fill in step with the hero's
 * health. Start registers this listener with the GUI and the local hero's health bar, which then
 * pass the new health fraction to updateHp. Each drop in health makes the overlay opaque in
 * proportion to the health lost so far and then fades it out again.
 */
using UnityEngine;

public class HPListener : MonoBehaviour{
		
	public GameObject bloodMesh;
	private GameObject bloodMeshCopy;
	
	private int bloodCount = 0;
	
	// Use this for initialization
	void Start () {
		if (The.gameLogic.gui!=null)
		{
			The.gameLogic.gui.hpListener = this;
		}
		
		setHero();
		
		// Starts fully transparent; the overlay only appears through the alpha set in updateHp.
		bloodMesh.renderer.material.color = new Color(1f, 1f, 1f, 0.0f);
		bloodMesh.SetActive(true);
		Resize();
	}
	
	public void Resize()
	{
		// Does nothing until updateHp has assigned the copy.
		if (bloodMeshCopy != null) 
		{
			float width = GuiBase.screenWidth/GuiBase.resizeKoef;
			float height = GuiBase.screenHeight/GuiBase.resizeKoef;
			
			// The integer Random.Range excludes its upper bound, so one of the four rotations 0,
			// 90, 180 or 270 degrees is picked.
			int directionType = Random.Range(1, 5);
			
			switch (directionType)
			{
									
				case 1:
					bloodMeshCopy.transform.localPosition = new Vector3(0.0f, height/2, -500f);
					bloodMeshCopy.transform.localScale = new Vector3(width, height, 1f);
					bloodMeshCopy.transform.eulerAngles = new Vector3(0f, 0f, 0f);
					break;
				case 2:
					bloodMeshCopy.transform.localPosition = new Vector3(0.0f, height/2, -500f);
					// At 90 and 270 degrees width and height are swapped so the rotated mesh still
					// covers the screen.
					bloodMeshCopy.transform.localScale = new Vector3(height, width, 1f);
					bloodMeshCopy.transform.eulerAngles = new Vector3(0f, 0f, 90f);
					break;
				case 3:
					bloodMeshCopy.transform.localPosition = new Vector3(0.0f, height/2, -500f);
					bloodMeshCopy.transform.localScale = new Vector3(width, height, 1f);;
					bloodMeshCopy.transform.eulerAngles = new Vector3(0f, 0f, 180f);
					break;
				case 4:
					bloodMeshCopy.transform.localPosition = new Vector3(0.0f, height/2, -500f);
					bloodMeshCopy.transform.localScale = new Vector3(height, width, 1f);
					bloodMeshCopy.transform.eulerAngles = new Vector3(0f, 0f, 270f);
					break;
			}
		}
		
	}
	
	public void setHero()
	{
		if (The.Players.Local.Hero!=null)
		{
			The.Players.Local.Hero.healthBar.hpListener = this;
		}
	}
	
	public void updateHp(float hpPercent)
	{
		// Only a drop in health triggers the overlay; a rise just updates the fill.
		if (GetComponent<UISprite>().fillAmount > hpPercent) {
			// With fill 0.8 and new value 0.6 the drop is 0.2, min(0.8, 0.6) keeps 0.6, and the
			// overlay alpha below becomes 0.4.
			hpPercent = Mathf.Min((1-(GetComponent<UISprite>().fillAmount - hpPercent)), hpPercent);
			bloodMeshCopy = bloodMesh;
			
			// bloodCount allows one new orientation per fade; the tween's finish resets it, so
			// hits during a fade keep the current orientation.
			if (bloodCount == 0)
			{
				Resize();
				bloodCount++;
			}
			
			bloodMeshCopy.renderer.material.color = new Color(1f, 1f, 1f, (1.0f-hpPercent));
			
			var tweenColor = TweenColor.Begin (bloodMeshCopy, 0.7f, new Color(1f, 1f, 1f, 0.0f));
			tweenColor.method = UITweener.Method.EaseIn;
			tweenColor.onFinished = delegate(UITweener tween) {
				bloodCount = 0;
			};
		}
		GetComponent<UISprite>().fillAmount = hpPercent;
	}
}
