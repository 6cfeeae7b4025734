/*
 * Property attributes that mark serialized fields. SpineSkin and SpineAnimation each carry a name
 * prefix and the name of a data field, while SpineAtlasRegion carries no settings.
 */
using UnityEngine;
using Spine;

public class SpineSkin : PropertyAttribute {
	public string startsWith = string.Empty;
	public string dataField = string.Empty;

	public SpineSkin (string startsWith = "", string dataField = "") {
		this.startsWith = startsWith;
		this.dataField = dataField;
	}
}

public class SpineAnimation : PropertyAttribute {
	public string startsWith = string.Empty;
	public string dataField = string.Empty;
	
	public SpineAnimation (string startsWith = "", string dataField = "") {
		this.startsWith = startsWith;
		this.dataField = dataField;
	}
}

public class SpineAtlasRegion : PropertyAttribute {
	public SpineAtlasRegion () {}
}
