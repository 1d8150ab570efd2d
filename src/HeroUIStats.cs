/*
 * Fills a hero HUD panel with an icon, a name that fits the label width, health and mana bars, and
 * the level. SetCharacter must run before UpdateName or UpdateUnitStats, since both read
 * character. The name is rebuilt whenever the language changes.
 */
using UnityEngine;

public class HeroUIStats : MonoBehaviour {
	public UISlider healthBar;
	public UISlider manaBar;
	public UISprite icon;
	public TweenColor color;
	public UILabel heroName;
	public UILabel heroLevel;
	
	BaseCharacter character;
	BaseUnit unit;
	
	void Start () {
		Language.onLanguageChange += OnLanguageChange;
	}
	
	void OnDestroy() {
		Language.onLanguageChange -= OnLanguageChange;
	}
	
	void OnLanguageChange(){
		UpdateName();
	}
	
	public void SetCharacter(BaseCharacter character) {
		this.character = character;
		icon.spriteName = character.unit.spriteName;
		icon.MakePixelPerfect();
		UpdateName();
	}
	
	void UpdateName(){
		string str = character.HUDName();
		int mainlen =  NGUITools.StripSymbols(str).Length;
		// Counts how many characters fit in a width of 88 at the label's horizontal scale, with
		// colour symbols stripped from the count.
		int len = heroName.font.CalculateCharCount(str, 88, heroName.transform.localScale.x, false, UIFont.SymbolStyle.Colored);
		if (len < mainlen){
			// Example: 20 visible characters with 15 fitting gives size 6, so the last 6
			// characters are cut and ".." is appended.
			int size = mainlen - len + 1;
			str = str.Remove(str.Length - size) + "..";
		}
		heroName.text = str;
	}
	
	public void UpdateUnitStats(){
		BaseUnit u = character.unit;
		healthBar.sliderValue = u.hp / u.BaseStats.hp;
		manaBar.sliderValue = u.mana / u.BaseStats.mp;
		heroLevel.text = u.level.ToString();
	}
	
	void ShowProfile() {
		string name = Application.loadedLevelName;
		// The profile opens only from scenes named Castle or HomeScene.
		if(name.Equals("Castle") ||
			name.Equals("HomeScene")){
			UIManager.Instance.ShowProfile(new object[]{ character.unit });
		}
	}
}
