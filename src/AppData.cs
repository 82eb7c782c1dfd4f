/*
 * Copies one app entry from a SimpleJSON node into public fields, with an integer weight.
 */
using SimpleJSON;
using System;
using UnityEngine;

	public class AppData 
	{
		public string appDescription;
		public string appIcon;
		public string appTitle;
		public string banner;
		public int percent;
		public string popup_horizontal;
		public string popup_vertical;
		public string store_url;
		public String install_id;

		public AppData(JSONNode appData){
			appDescription = appData["appDescription"].Value;
			appIcon = appData["appIcon"].Value;
			appTitle = appData["appTitle"].Value;
			banner = appData["banner"].Value;
			// int.Parse throws if percent is missing or not numeric.
			percent = int.Parse(appData["percent"].Value);
			popup_vertical = appData["popup_vertical"].Value;
			popup_horizontal = appData["popup_horizontal"].Value;
			// store_url stays null when the key is absent.
			if(appData["store_url"]!=null)
				store_url = appData["store_url"];
			// install_id is read from the store_id key.
			install_id = appData["store_id"].Value;
		}

	}
