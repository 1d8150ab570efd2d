/*
 * Stores the chosen region in AccountState before notifying the hero menu, and maps regions to
 * localized names.
 */
using UnityEngine;

public class RegionSelectMenu : MonoBehaviour {
	public ChooseHeroMenu menu;
	
	public void OnRegionSelect(ServerSettings.ServerAddressOption server) {
		AccountState.Server = server;
		menu.OnServerSelect();
	}
	
	public static string RegionName(ServerSettings.ServerAddressOption server) {
		if( Language.Has("RegionSelect."+server) ) {
			return Language.Get("RegionSelect."+server);
		}
		// With no localized entry, the raw enum name is shown, e.g. NorthAmerica.
		return ""+server;
	}
}
