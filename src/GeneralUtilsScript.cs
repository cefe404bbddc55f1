/*
 * Static helpers that read typed values from optional XML elements, set UI Text by object name,
 * convert bool arrays to and from "1"/"0" strings, toggle a hierarchy and zero a color's alpha.
 */
using System.Xml;

using UnityEngine;
using UnityEngine.UI;

public class GeneralUtilsScript : MonoBehaviour {
	public GeneralUtilsScript() {
	}

	/// <summary>
	/// defValue is used only when the element is missing. If the element's text fails to parse,
	/// TryParse leaves false or 0 instead of defValue; the numeric siblings below follow the same
	/// rule.
	/// </summary>
	public static void setBoolValue(XmlElement xmlElement, out bool outValue, bool defValue) {
		if (xmlElement != null) {
			bool.TryParse(xmlElement.InnerText, out outValue);
		} else {
			outValue = defValue;
		}
	}

	public static void setFloatValue(XmlElement xmlElement, out float outValue, float defValue) {
		if (xmlElement != null) {
			float.TryParse(xmlElement.InnerText, out outValue);
		} else {
			outValue = defValue;
		}
	}

	public static void setUintlValue(XmlElement xmlElement, out uint outValue, uint defValue) {
		if (xmlElement != null) {
			uint.TryParse(xmlElement.InnerText, out outValue);
		} else {
			outValue = defValue;
		}
	}

	public static void setIntlValue(XmlElement xmlElement, out int outValue, int defValue) {
		if (xmlElement != null) {
			int.TryParse(xmlElement.InnerText, out outValue);
		} else {
			outValue = defValue;
		}
	}

	public static void setLonglValue(XmlElement xmlElement, out long outValue, long defValue) {
		if (xmlElement != null) {
			long.TryParse(xmlElement.InnerText, out outValue);
		} else {
			outValue = defValue;
		}
	}

	/// <summary>
	/// Warns when no active object has that name or it has no Text component.
	/// </summary>
	public static void ReplaceLocalizedText(string gameObjectName, string newText) {
		bool tmpObjFound = false;

		GameObject tmpObject = GameObject.Find (gameObjectName);
		if (tmpObject != null) {
			Text tmpText = tmpObject.GetComponent<Text> ();
			if (tmpText != null) {
				tmpText.text = newText;
				tmpObjFound = true;
			}
		}

		if (!tmpObjFound) { Debug.LogWarning ("Did not manage to set " + newText + " to " + gameObjectName); }
	}

	/// <summary>
	/// For example, {true, false, true} becomes "101", and an empty array gives an empty string.
	/// </summary>
	public static string boolArrayIntoString(bool[] arr) {
		string output = string.Empty;
		
		for(int i = 0; i < arr.Length; i++) {
			output += arr[i] ? "1" : "0";
		}

		return output;
	}

	/// <summary>
	/// Only '1' maps to true, so "1x1" becomes {true, false, true}.
	/// </summary>
	public static bool[] stringIntoBoolArray(string str) {
		bool[] output = new bool[str.Length]; 

		for(int i = 0; i < output.Length; i++) {
			output[i] = str[i] == '1' ? true : false;
		}

		return output;
	}

	/// <summary>
	/// Sets each object before recursing into its children, depth first.
	/// </summary>
	public static void ActivateChildren(GameObject g, bool a) {
		g.SetActive(a);
		foreach(Transform t in g.transform) {
			ActivateChildren(t.gameObject, a);
		}
	}

	public static Color GetColorTransparent(Color originalColor) {
		return new Color (originalColor.r, originalColor.g, originalColor.b, 0f);
	}
}
