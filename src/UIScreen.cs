/*
 * Base class for screens that ScreenController stacks. It resolves the title and supplies the
 * lifecycle hooks the controller calls.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour
{
	public string title;

	public NPC.ScreenNames screenType { get; set; }

	public void Init()
	{
		// A title that is a known language key is replaced by its translation. Any other title is
		// kept as typed.
		if (!string.IsNullOrEmpty(title) && Language.Has(title))
		{
			title = Language.Get(title);
		}
		Hero.StopMovement ();
	}
	
	public virtual void CloseScreen() {
		Destroy(this.gameObject);
	}
	
	public virtual void Open(object[] param) {}
	
	public virtual void ScreenWillAppear() {}
		
	public virtual void ScreenWillDisappear() {}
	
	public virtual void ScreenRestored() {}
}
