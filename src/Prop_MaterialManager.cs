/*
 * Picks the device resolution class nearest the screen's longer side and records a scale factor.
 * It then tells every material loader in the scene to update, and serves materials by key from a
 * cache filled on first request. A key is looked up in Resources with the target's suffix, then
 * the non-retina suffix, then the bare name. The release methods unload cached assets and drop
 * their keys, so the next request loads them again. Awake sets the static instance and the target
 * before the loaders are asked to update.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Propulsion/GUI/Material Manager")]
public class Prop_MaterialManager : MonoBehaviour {
	public static Prop_MaterialManager instance = null;
	
	/// <summary>
	/// Each value is the long-side pixel size that UpdateDeviceTarget compares against the screen.
	/// </summary>
	public enum TARGET {iPhone = 480, iPhoneRetina = 960, iPad = 1024, iPadRetina = 2048}
	protected TARGET m_Target = TARGET.iPhone;
		
	public TARGET target {
		get { return m_Target; }	
	}
		
	private Dictionary<string, Material> resources = new Dictionary<string, Material>();
	private float m_ScaleFactor = 1.0f;
	
	public float scaleFactor {
		get { return m_ScaleFactor; }	
	}
	
	protected virtual void Awake() {
		instance = this;
		UpdateDeviceTarget();
		LoadResources();
	}
	
	private string TargetPostFix(TARGET t) {
	  	string postFix = string.Empty;
		switch(t) {
			case TARGET.iPhone:
				postFix = "~iphone";
				break;
			case TARGET.iPhoneRetina:
				postFix = "@2x~iphone";
				break;
			case TARGET.iPad:
				postFix = "~ipad";
				break;
			case TARGET.iPadRetina:
				postFix = "@2x~ipad";
				break;
		}
		return postFix;
	}
	
	private void AddResource(string s) {
		string materialName = string.Format("{0}{1}", s, TargetPostFix(target));
		Material material = Resources.Load(materialName, typeof(Material)) as Material;
		// Retina targets fall back to their non-retina suffix before the bare key, e.g.
		// "Button@2x~ipad", then "Button~ipad", then "Button".
		if(!material && target == TARGET.iPadRetina) {
			materialName = string.Format("{0}{1}", s, TargetPostFix(TARGET.iPad));
			material = Resources.Load(materialName, typeof(Material)) as Material;
		}
		if(!material && target == TARGET.iPhoneRetina) {
			materialName = string.Format("{0}{1}", s, TargetPostFix(TARGET.iPhone));
			material = Resources.Load(materialName, typeof(Material)) as Material;
		}
		if(!material) {
			material = Resources.Load(s, typeof(Material)) as Material;
		}
		if(material) {
			// Only found materials are cached, so a missing key is searched for and logged again
			// on every MaterialForKey call.
			resources.Add(s, material);
		} else {
			Debug.Log("No Material for name: " + s);	
		}
	}
	
	private void UpdateDeviceTarget() {
	  	int res = Mathf.Max(Screen.width, Screen.height);
		List<TARGET> values = new List<TARGET>();
		values.Add(TARGET.iPhone);
		values.Add(TARGET.iPhoneRetina);
		values.Add(TARGET.iPad);
		values.Add(TARGET.iPadRetina);
		int diff = int.MaxValue;
		TARGET what = TARGET.iPhone;
		foreach(TARGET v in values) {
			// The nearest target wins, and a tie keeps the smaller one because only a strictly
			// smaller distance replaces it. E.g. 1136 is 112 from 1024 and 176 from 960, so iPad
			// is chosen.
			int    d = Mathf.Abs(res - (int)v);
			if(d < diff) {
				diff = d;
				what = v;	
			}
		}
		// Scale is screen size over target size, e.g. 1136 / 1024 ≈ 1.109.
		m_ScaleFactor = res == (int)what ? 1.0f : (float)res / (int)what;
		m_Target = what;
	}
	
	protected void LoadResources() {
		Prop_MaterialLoader[] loader = FindObjectsOfType(typeof(Prop_MaterialLoader)) as Prop_MaterialLoader[];
		for(int i = 0; i < loader.Length; i++) {
			loader[i].UpdateMaterial();
		}
		Prop_MaterialLoaderMulti[] multiLoader = FindObjectsOfType(typeof(Prop_MaterialLoaderMulti)) as Prop_MaterialLoaderMulti[];
		for(int i = 0; i < multiLoader.Length; i++) {
			multiLoader[i].UpdateMaterial();
		}
	}
	
	public void ReleaseResources() {
	  	// The cache is cleared only after this loop, so the collection is not modified while it is
	  	// being enumerated.
	  	foreach(string key in resources.Keys) {
			Resources.UnloadAsset(resources[key]);
		}
		resources.Clear();
	}
	
	/// <summary>
	/// Keys that are not cached are skipped.
	/// </summary>
	public void ReleaseResources(string[] keys) {
		foreach(string key in keys) {
			if(resources.ContainsKey(key)) {
				Resources.UnloadAsset(resources[key]);
				resources.Remove(key);
			}
		}
	}
	
	public void ReleaseResource(string key) {
		if(!resources.ContainsKey(key)) {
			return;
		}
		Resources.UnloadAsset(resources[key]);
		resources.Remove(key);
	}
	
	public Material MaterialForKey(string key) {
		Material material = null;
		if(!resources.ContainsKey(key)) {
			AddResource(key);
		}
		if(resources.ContainsKey(key)) {
		  	material = resources[key];	
		}
		return material;
	}
}
